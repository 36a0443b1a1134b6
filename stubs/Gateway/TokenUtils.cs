// Stand-in for the maker's gateway library (Daldevel.Gateway): signs scope claims as an RS256 JSON web token.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Daldevel.Picky;

namespace Daldevel.Gateway.Utils;

public static class TokenUtils
{
    public static TokenResult Sign(ScopeClaims claims, PrivateKey privateKey)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        string header = Encode(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", cty = "SCOPE" }));
        string payload = Encode(JsonSerializer.SerializeToUtf8Bytes(new
        {
            jet_gw_id = claims.GatewayId,
            scope = claims.Scope.Name,
            iat = now.ToUnixTimeSeconds(),
            nbf = now.ToUnixTimeSeconds(),
            exp = now.AddMinutes(5).ToUnixTimeSeconds(),
            jti = Guid.NewGuid()
        }));
        byte[] signature = privateKey.Rsa.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return new TokenResult(header + "." + payload + "." + Encode(signature));
    }

    private static string Encode(byte[] data)
    {
        return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
