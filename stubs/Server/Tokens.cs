// Part of the stand-in for the program's API server: the token pairs it issues and checks.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using SyneRel.Model.Dtos;

namespace SyneRel.Server
{
    /// <summary>
    /// Access tokens are JWTs signed with the settings' key, carrying the claims the client reads;
    /// the refresh token is a random value kept on the account.
    /// </summary>
    public class Tokens(IConfiguration configuration)
    {
        private SymmetricSecurityKey Key => new(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!));

        public TokenDto Issue(Account account)
        {
            account.RefreshToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            var jwt = new JwtSecurityToken(
                claims: new[]
                {
                    new Claim("name", $"{account.Info.FirstName} {account.Info.LastName}"),
                    new Claim("id", account.Info.Id.ToString()),
                    new Claim("accessType", account.AccessType),
                },
                expires: DateTime.UtcNow.AddMinutes(configuration.GetValue<int>("Jwt:AccessTokenMinutes")),
                signingCredentials: new SigningCredentials(Key, SecurityAlgorithms.HmacSha256));
            return new TokenDto { AccessToken = new JwtSecurityTokenHandler().WriteToken(jwt), RefreshToken = account.RefreshToken };
        }

        /// <summary>Whether an Authorization header holds an unexpired admin token of ours.</summary>
        public bool IsAdmin(string? authorization)
        {
            var parts = authorization?.Split(' ', 2);
            if (parts is not { Length: 2 } || !parts[0].Equals("bearer", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            try
            {
                var parameters = new TokenValidationParameters { IssuerSigningKey = Key, ValidateIssuer = false, ValidateAudience = false };
                return new JwtSecurityTokenHandler().ValidateToken(parts[1], parameters, out _).HasClaim("accessType", "admin");
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
