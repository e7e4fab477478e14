/*
 * Whether a booking requires a deposit, and its percentage.
 */
namespace SyneRel.Model.Dtos
{
    public class DepositSettingDto
    {
        public bool IsRequiredDeposit { get; set; }
        public decimal RequiredDepositPercentage { get; set; }
    }
}
