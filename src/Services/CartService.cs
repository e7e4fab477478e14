/*
 * Lets components announce cart changes to every subscriber of OnCartChange through one shared
 * event.
 */
using SyneRel.Client.Services.Interfaces;

namespace SyneRel.Client.Services
{
    public class CartService: ICartService
    {
        public event Action OnCartChange;
        
        public void RaiseEventOnOnCartChange()
        {
            OnCartChange?.Invoke();
        }
    }
}
