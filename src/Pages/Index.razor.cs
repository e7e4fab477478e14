/*
 * Builds a flat list of (package, type, service) rows and keeps the cart in local storage. On init
 * it subscribes to cart changes, reads the stored cart, then walks every package: first its
 * services without a package type (Type null), then each package type's services. Toggling an item
 * adds or removes its cart line, writes the whole cart back and raises the cart service's change
 * event, which makes every subscriber re-render, this page included.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Blazored.LocalStorage;

namespace SyneRel.Client.Pages
{
    /// <summary>
    /// The services to book: each package's services, with and without a package type, whose items
    /// go in and out of the cart that the booking page reads ("cart" in local storage).
    /// </summary>
    public partial class Index : ComponentBase, IDisposable
    {
        private bool isLoading = true;
        /// <summary>
        /// Type is null for services without a package type; rows stay in load order, package by
        /// package.
        /// </summary>
        private List<(ServicePackageDto Package, PackageTypeDto? Type, ServiceDto Service)> services = new();
        private List<CartItemsDto> cartItems = new List<CartItemsDto>();

        [Inject]
        private IServicePackageService _servicePackageService { get; set; }
        [Inject]
        private IPackageTypeService _packageTypeService { get; set; }
        [Inject]
        private IServiceService _serviceService { get; set; }
        [Inject]
        private ICartService _cartService { get; set; }
        [Inject]
        private ILocalStorageService _localStorage { get; set; }

        protected override async Task OnInitializedAsync()
        {
            _cartService.OnCartChange += OnCartChange;
            // A missing "cart" key comes back as null and becomes an empty list, so a first visit
            // starts with no items.
            cartItems = await _localStorage.GetItemAsync<List<CartItemsDto>>("cart") ?? new List<CartItemsDto>();
            // Each await finishes before the next starts, with one request per package and per
            // type, so the load time grows with their count.
            foreach (var package in await _servicePackageService.GetServicePackages())
            {
                foreach (var service in await _serviceService.GetServicesByServicePackageIdWithoutPackage(package.Id))
                {
                    services.Add((package, null, service));
                }
                foreach (var type in await _packageTypeService.GetPackageTypesByServicePackageId(package.Id))
                {
                    foreach (var service in await _serviceService.GetServicesByServicePackageIdAndPackageTypeId(package.Id, type.Id))
                    {
                        services.Add((package, type, service));
                    }
                }
            }
            isLoading = false;
        }

        /// <summary>A price-range item goes in the cart at its lowest price.</summary>
        private static CartItemsDto toCartItem(ServicePackageDto package, PackageTypeDto? type, ServiceDto service, ServiceItemDto item) => new CartItemsDto
        {
            ServicePackage = package.Name,
            PackageType = type?.Name,
            ServiceName = service.Name,
            ServiceItemName = item.Name,
            Price = item.IsPriceRange ? item.PriceFrom : item.Price,
            Hours = item.WorkHours,
            PlusGST = item.PlusGST,
        };

        /// <summary>
        /// Lines match on the four names alone, not on ids or price, so a line stored on an earlier
        /// visit still matches while those names are unchanged.
        /// </summary>
        private CartItemsDto? inCart(CartItemsDto item) => cartItems.FirstOrDefault(x => x.ServicePackage == item.ServicePackage
            && x.PackageType == item.PackageType && x.ServiceName == item.ServiceName && x.ServiceItemName == item.ServiceItemName);

        /// <summary>
        /// When a match is found, the stored line itself is removed, not the new copy, because
        /// Remove compares this class by reference.
        /// </summary>
        private async Task toggleCartItem(CartItemsDto item)
        {
            var existing = inCart(item);
            if (existing is null)
            {
                cartItems.Add(item);
            }
            else
            {
                cartItems.Remove(existing);
            }
            await _localStorage.SetItemAsync("cart", cartItems);
            _cartService.RaiseEventOnOnCartChange();
        }

        /// <summary>
        /// InvokeAsync re-renders on the renderer's dispatcher, whichever component raised the
        /// event.
        /// </summary>
        private void OnCartChange() => InvokeAsync(StateHasChanged);

        /// <summary>
        /// Unsubscribes so the cart service stops calling into this page after it is disposed.
        /// </summary>
        public void Dispose() => _cartService.OnCartChange -= OnCartChange;
    }
}
