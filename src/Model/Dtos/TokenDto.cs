/*
 * Access and refresh tokens; MyAccount reads this from local storage under "auth".
 */
namespace SyneRel.Model.Dtos
{
    public class TokenDto
    {
        public string? AccessToken { get; set; }
        public string? RefreshToken { get; set; }
    }
}
