/*
 * An item of a service with its image path, price and work hours. When IsPriceRange is true,
 * Index's cart line takes PriceFrom; otherwise it takes Price.
 */
namespace SyneRel.Model.Dtos
{
    public class ServiceItemDto
    {
        public int Id { get; set; }
        public int ServiceId { get; set; }
        public string? Name { get; set; }
        public string? ImagePath { get; set; }
        public bool IsPriceRange { get; set; }
        public decimal Price { get; set; }
        public decimal PriceFrom { get; set; }
        public decimal PriceTo { get; set; }
        public bool PlusGST { get; set; }
        public double WorkHours { get; set; }
    }
}
