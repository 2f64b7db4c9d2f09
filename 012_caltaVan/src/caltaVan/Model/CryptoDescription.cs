/*
 * Value type holding an asset's two ticker forms, its name and its logo; a copy still shares the
 * same Bitmap.
 */
using System.Drawing;

namespace caltaVan.Model
{
    public struct CryptoDescription
    {
        public string TzTicker;
        public string Ticker;
        public string Name;
        public Bitmap Logo;

        public CryptoDescription(string tzTicker, string ticker, string name, Bitmap logo)
        {
            TzTicker = tzTicker;
            Ticker = ticker;
            Name = name;
            Logo = logo;
        }
    }
}
