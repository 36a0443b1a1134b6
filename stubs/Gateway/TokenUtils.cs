// Stand-in for the maker's gateway library (Daldevel.Gateway): signs scope claims as an RS256 JSON web token.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Daldevel.Picky;
using static Daldevel.Cryptography.Utils;

namespace Daldevel.Gateway.Utils;

public static class TokenUtils
{
    public static TokenResult Sign(ScopeClaims claims, PrivateKey privateKey)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        string header = EncodeToBase64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT" }));
        string payload = EncodeToBase64Url(JsonSerializer.SerializeToUtf8Bytes(new
        {
            gateway_id = claims.GatewayId,
            scope = claims.Scope.Name,
            iat = now.ToUnixTimeSeconds(),
            nbf = now.ToUnixTimeSeconds(),
            exp = now.AddMinutes(5).ToUnixTimeSeconds(),
            jti = Guid.NewGuid()
        }));
        byte[] signature = privateKey.Rsa.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return new TokenResult(header + "." + payload + "." + EncodeToBase64Url(signature));
    }
}
