/*
 * Declares the three licence tiers, each backed by a fixed integer value.
 */
namespace GalvaVo.Models
{
    public enum LicenceType
    {
        Essentiel = 1600,
        Pro = 1500,
        Expert = 1400
    }
}
