/*
 * Two-member enum, Coin or USD; its default value is Coin, since Coin is first (zero).
 */
namespace caltaVan.UI.Crypto.OrderForm;

public enum CryptOrderDataType
{
    Coin,
    USD
}
