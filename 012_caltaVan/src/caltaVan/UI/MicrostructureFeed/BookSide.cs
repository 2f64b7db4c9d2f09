/*
 * Book side selector; Both covers the bid and ask sides together.
 */
namespace caltaVan.UI.MicrostructureFeed;

public enum BookSide
{
    Bid,

    Ask,

    Both
}
