/*
 * Builds requests for the shop: product lists and details, purchases or gifts, and in-app purchase
 * receipt checks. The Android and iOS receipt checks share one endpoint and differ only in the
 * body. Android sends signed data and a signature, iOS sends receipt data, and both include the
 * product ID. The nested classes give the reply shapes.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;

public static class ProductApi
{
    /// <summary>
    /// 상품목록
    /// JSON : ProductsResult
    /// </summary>
    public static HttpRequest products(ProductType productType)
    {
        var url = ApiConstants.Url("/products/{0}", productType);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 상품상세
    /// JSON : ProductResult
    /// </summary>
    public static HttpRequest product(string productId)
    {
        var url = ApiConstants.Url("/products/info/{0}", productId);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 상품 구매
    /// nickname 이 존재할 경우 우정 선물 기능
    /// JSON : PurchaseResult
    /// </summary>
    public static HttpRequest purchase(string productId, string nickname = null)
    {
        var url = ApiConstants.Url("/products/{0}", productId);
        // With no nickname (null or empty), the product is bought for the player by POST. With a
        // nickname, a PUT to a path carrying it sends the product as a gift instead.
        if (string.IsNullOrEmpty(nickname))
        {
            return HttpRequestFactory.Post(url);
        }
        else
        {
            url = ApiConstants.Url("/products/{0}/{1}", productId, nickname);
            return HttpRequestFactory.Put(url);
        }
    }

    /// <summary>
    /// 앱스토어에서 사용할 토큰생성. 요청할때 1회사용.
    /// JSON : PayloadResult
    /// </summary>
    public static HttpRequest MakePayload()
    {
        // The token comes from a POST with no body and is read from PayloadResult.iapToken.
        var url = ApiConstants.Url("/iap/token");
        return HttpRequestFactory.Post(url);
    }

    /// <summary>
    /// 서버에 영수증 검증. Android 용.
    /// 여기서는 영수증의 정품 확인만 요청.
    /// JSON : Purchase
    /// </summary>
    public static HttpRequest InAppPurchase(InAppReceipt _Receipt, string _ProductId)
    {
        var url = ApiConstants.Url("/iap/receipt");

        // Fields go to KeyValueList as alternating key and value arguments, then are converted to
        // a Hashtable for the body.
        return HttpRequestFactory.Post(url, new KeyValueList("productId", _ProductId,
            "signedData", _Receipt.signedData, "signature", _Receipt.signature).ToHashtable());
    }

    /// <summary>
    /// 서버에 영수증 검증. iOS 용.
    /// 여기서는 영수증의 정품 확인만 요청. 
    /// JSON : Purchase
    /// </summary>
    public static HttpRequest InAppReceiptIos(InAppReceiptIos _Receipt, string _ProductId)
    {
        var url = ApiConstants.Url("/iap/receipt");

        return HttpRequestFactory.Post(url, new KeyValueList("productId", _ProductId,
            "receiptData", _Receipt.receiptData).ToHashtable());
    }

    public class ProductsResult
    {
        public List<Product> products;
    }

    public class ProductResult
    {
        public Product product;
    }

    public class PurchaseResult
    {
        public Purchase purchaseResult;
        public User user;
    }

    public class PayloadResult
    {
        public string iapToken;
    }
}
