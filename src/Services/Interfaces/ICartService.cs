/*
 * Calling RaiseEventOnOnCartChange is how OnCartChange subscribers hear of cart changes.
 */
namespace SyneRel.Client.Services.Interfaces
{
    public interface ICartService
    {
        event Action OnCartChange;
        void RaiseEventOnOnCartChange();
    }
}
