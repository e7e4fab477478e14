// Part of the stand-in for the program's API server: its in-memory data, started from seed.json.
using System.Text.Json;
using SyneRel.Model.Dtos;

namespace SyneRel.Server
{
    public class Account
    {
        public CustomerAccountDto Info { get; set; } = new();
        public string Password { get; set; } = "";
        public string AccessType { get; set; } = "customer";
        public string? RefreshToken { get; set; }
    }

    public class StoredBooking
    {
        public Guid Id { get; set; }
        public BookingRequestDto Request { get; set; } = new();
        public bool IsDepositPaid { get; set; }

        public DateTime End => Request.ScheduledTime.AddHours(Request.CartItems.Sum(x => x.Hours));
    }

    /// <summary>
    /// Services hold their items; package types are listed without their services, which are
    /// joined in on reading.
    /// </summary>
    public class Store
    {
        public List<Account> Accounts { get; set; } = new();
        public List<ServicePackageDto> ServicePackages { get; set; } = new();
        public List<PackageTypeDto> PackageTypes { get; set; } = new();
        public List<ServiceDto> Services { get; set; } = new();
        public List<PolicyDto> Policies { get; set; } = new();
        public DepositSettingDto DepositSetting { get; set; } = new();
        public EmailTemplateDto EmailTemplate { get; set; } = new();
        public List<StoredBooking> Bookings { get; set; } = new();
        public List<ForgotPasswordReqDto> ForgotPasswordRequests { get; set; } = new();

        public IEnumerable<ServiceItemDto> ServiceItems => Services.SelectMany(x => x.ServiceItems);

        public static Store Load(string path) =>
            JsonSerializer.Deserialize<Store>(File.ReadAllText(path), JsonSerializerOptions.Web)!;

        public static int NextId(IEnumerable<int> ids) => ids.DefaultIfEmpty().Max() + 1;

        /// <summary>An image sent by the client, kept as a data URI.</summary>
        public static string? DataUri(ImageFileDto? image) =>
            string.IsNullOrEmpty(image?.base64data) ? null : $"data:{image.contentType};base64,{image.base64data}";
    }
}
