/*
 * Error codes of the HTTP API, as the server puts them in the reply's code field (9000 and up).
 * The codes the client tests by number elsewhere keep those numbers: 9068 is the nickname already
 * taken, 9999 the update required (like ErrorAction.UPDATE_REQUIRED).
 */
namespace BlackSurvival.Model
{
    public enum ErrorType
    {
        UNKNOWN_ERROR = 9000,
        APACHE_ERROR = 9001,
        NO_USER_EXISTS = 9010,
        USER_KEY_DECRYPT_FAILED = 9011,
        GOOGLE_USER_IDENTIFY_FAILED = 9012,
        BATTLE_WAITING = 9030,
        NO_ATTACHMENT_EXISTS = 9054,
        UNAVAILABLE_NICKNAME = 9068,
        NOT_USABLE_POTENTIAL_SKILL = 9085,
        NO_MATCH_CODE = 9090,
        EXPIRE_CODE = 9091,
        PAYMENT_INVALID_RECEIPT = 9100,
        PAYMENT_INVALID_TOKEN = 9101,
        PAYMENT_ALREADY_CHARGED = 9102,
        PAYMENT_RECEIPT_HASH_DUPLICATED = 9103,
        UPDATE_REQUIRED = 9999,
    }
}
