/*
 * One cart line as Index stores it in local storage; lines are matched by the four name fields,
 * and Price is the item's lowest price for ranges.
 */
namespace SyneRel.Model.Dtos
{
    public class CartItemsDto
    {
        public string? ServicePackage { get; set; }
        public string? PackageType { get; set; }
        public string? ServiceName { get; set; }
        public string? ServiceItemName { get; set; }
        public decimal Price { get; set; }
        public double Hours { get; set; }
        public bool PlusGST { get; set; }
    }
}
