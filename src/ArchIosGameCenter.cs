/// <summary>
/// Holds Game Center identity verification data as read-only fields: public key URL, signature,
/// salt, player id and timestamp. The bundle id is fixed in the constructor rather than supplied by
/// the caller.
/// </summary>
public static class ArchIosGameCenter
{
    public class VerificationSignature
    {
        public readonly string publicKeyUrl;
        public readonly string signature;
        public readonly string salt;
        public readonly string playerId;
        public readonly long timestamp;
        public readonly string bundleId;

        public VerificationSignature(string publicKeyUrl, string signature, string salt, string playerId, long timestamp)
        {
            this.publicKeyUrl = publicKeyUrl;
            this.signature = signature;
            this.salt = salt;
            this.playerId = playerId;
            this.timestamp = timestamp;
            this.bundleId = "com.brinovan.bs";
        }
    }
}
