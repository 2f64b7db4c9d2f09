/*
 * Units in which a symbol locate quantity is entered, numbered from 1, so the default value 0
 * matches no member. Units and Tooltip attributes give the label and help text for each choice,
 * and only BuyPower also has a Description.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

using System.ComponentModel;

using BaseClasses.Reflection;

public enum SymbolLocateQuantityType
{
    [Units("Shares (#)")]
    [Tooltip("Enter the number of shares you want to locate (in lots of 100 shares). The system will request locates for the specified number of shares, resulting in a short position of that size upon shorting.")]
    Shares = 1,

    [Description("Buying Power")]
    [Units("Percent (%)")]
    [Tooltip("Enter a percentage of your available buying power. The system will request locates based on the price of the underlying stock, resulting in a short position equivalent to that percentage of your buying power upon shorting the full amount.")]
    BuyPower = 2,

    [Units("Dollars ($)")]
    [Tooltip("Enter the total dollar amount you'd like to short. The system will request locates based on the price of the underlying stock, resulting in a short position of that dollar value upon shorting the full amount.")]
    Dollar = 3
}
