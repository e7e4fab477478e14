/*
 * Empty type with no members, so instances carry no data.
 */
namespace SyneRel.Model.Dtos
{
    public class AvailableTimeDto
    {
    }
}
