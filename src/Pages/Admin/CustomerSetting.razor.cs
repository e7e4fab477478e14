/*
 * The admin page lists the customer accounts only after the admin token check passes, and
 * editingId names the account that the password modal acts on.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// The customers' accounts; the modal sets a new password for the one chosen.
    /// </summary>
    public partial class CustomerSetting : ComponentBase
    {
        private List<CustomerAccountDto>? customerAccounts;
        private Guid editingId;

        [Inject]
        private ITokenValidationService _tokenValidationService { get; set; }
        [Inject]
        private ICustomerAccountService _customerAccountService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await _tokenValidationService.ValidateAdminToken();
            // This stays null until the fetch returns, so the markup has to handle a null list.
            customerAccounts = await _customerAccountService.GetCustomerAccounts();
        }
    }
}
