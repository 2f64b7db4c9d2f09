/*
 * Builds a default color scheme for several trading grids and exposes each part through a
 * read/write property. The constructor fills the Time & Sales palette, three alternative Level II
 * order-book palettes, News and Top Ten palettes, and four empty lists of SetupColor entries. Most
 * palettes are structs, so reading a property hands back a copy, while the SetupColor lists are
 * shared by reference. LevelIIColors also turns a book depth into a row color through its two
 * lookup methods.
 */
using System.Collections.Generic;
using System.Drawing;
using RalvoLio.Controls;

namespace caltaVan.Default_Form_Colors
{
	public class lordatraColors
	{
		private long symbol = -1;
		private TimeSales timeSalesColors;
		private LevelIIColors levelIIColorsDalmeTix;
		private LevelIIColors levelIIColorsClassic;
		private LevelIIColors levelIIColorsSterlingGreen;
		private News newsColors;
		private TopTen topTenColors;
		/// <summary>
		/// The constructor never assigns this, so it stays default(Chart), with every color
		/// Color.Empty, until ChartColors is set.
		/// </summary>
		private Chart chartColors;
		private List<Entities.SetupColor> ordersPositionColors;
		private List<Entities.SetupColor> openPositionColors;
		private List<Entities.SetupColor> ordersHistoryColors;
		private List<Entities.SetupColor> qQuotesColors;

		/// <summary>
		/// Each instance gets its own palettes and four new list objects, so two instances never
		/// share a list.
		/// </summary>
		public lordatraColors()
		{
			symbol = -1;
			// Default_BackColor is left unset and stays Color.Empty. The GlobalOptions colors are
			// read once, here, and copied into the struct, so later changes to GlobalOptions do
			// not reach an instance that already exists.
			timeSalesColors = new TimeSales
			{
				//Default
				Default_ForeColor = GlobalOptions.GridRowColor,

				//BiddingPrice below bid trades
				TradeBelowBid_ForeColor = Color.Coral,
				TradeBelowBid_BackColor = Color.Black,

				//BiddingPrice == bid trades
				TradeAtTheBid_ForeColor = GlobalOptions.NegativeColor,
				TradeAtTheBid_BackColor = Color.Black,

				//Bid < BiddingPrice < Ask trades
				TradeInside_ForeColor = GlobalOptions.NeutralColor,
				TradeInside_BackColor = Color.Black,

				//BiddingPrice == ask trades
				TradeAtTheAsk_ForeColor = GlobalOptions.PositiveColor,
				TradeAtTheAsk_BackColor = Color.Black,

				//BiddingPrice above ask trades
				TradeAboveAsk_ForeColor = Color.LawnGreen,
				TradeAboveAsk_BackColor = Color.Black,

				//BID/ASK rows
				BBidAsk_ForeColor = Color.Black,
				BBidAsk_BackColor = Color.Silver
			};

			// The three Level II palettes set the same fourteen members: six depth shades plus the
			// LULD pair, which is red on white in all three. Callers choose which palette to read;
			// nothing in this class picks one.
			levelIIColorsDalmeTix = new LevelIIColors
			{
				//Level 2
				MMakerPrice1_backColor = Color.FromArgb(155, 255, 244),
				MMakerPrice1_foreColor = Color.Black,

				//Level 3
				MMakerPrice2_backColor = Color.FromArgb(119, 244, 255),
				MMakerPrice2_foreColor = Color.Black,

				//Level 4
				MMakerPrice3_backColor = Color.FromArgb(114, 205, 254),
				MMakerPrice3_foreColor = Color.Black,

				//Level 5
				MMakerPrice4_backColor = Color.FromArgb(111, 173, 253),
				MMakerPrice4_foreColor = Color.Black,

				//Level 6
				MMakerPrice5_backColor = Color.FromArgb(101, 136, 252),
				MMakerPrice5_foreColor = Color.Black,

				//ALL Levels after Level 6
				MMakerPrice6_backColor = Color.Black,
				MMakerPrice6_foreColor = Color.FromArgb(90, 90, 90),

				//LULD Level
				MMakerPriceLULD_backColor = Color.Red,
				MMakerPriceLULD_foreColor = Color.White,
			};
			levelIIColorsClassic = new LevelIIColors
			{
				//Level 2
				MMakerPrice1_backColor = Color.FromArgb(255, 255, 61),
				MMakerPrice1_foreColor = Color.Black,

				//Level 3
				MMakerPrice2_backColor = Color.FromArgb(96, 254, 95),
				MMakerPrice2_foreColor = Color.Black,

				//Level 4
				MMakerPrice3_backColor = Color.FromArgb(129, 255, 254),
				MMakerPrice3_foreColor = Color.Black,

				//Level 5
				MMakerPrice4_backColor = Color.FromArgb(255, 96, 96),
				MMakerPrice4_foreColor = Color.Black,

				//Level 6
				MMakerPrice5_backColor = Color.FromArgb(128, 127, 255),
				MMakerPrice5_foreColor = Color.Black,

				//ALL Levels after Level 6
				MMakerPrice6_backColor = Color.Black,
				MMakerPrice6_foreColor = Color.FromArgb(49, 86, 196),

				//LULD Level
				MMakerPriceLULD_backColor = Color.Red,
				MMakerPriceLULD_foreColor = Color.White,
			};
			// Here every row, including the last one, uses black text. The background starts at
			// white, and each RGB component stays the same or falls at each step down the depth.
			levelIIColorsSterlingGreen = new LevelIIColors
			{
				//Level 2
				MMakerPrice1_backColor = Color.White,
				MMakerPrice1_foreColor = Color.Black,

				//Level 3
				MMakerPrice2_backColor = Color.FromArgb(220, 237, 237),
				MMakerPrice2_foreColor = Color.Black,

				//Level 4
				MMakerPrice3_backColor = Color.FromArgb(183, 219, 219),
				MMakerPrice3_foreColor = Color.Black,

				//Level 5
				MMakerPrice4_backColor = Color.FromArgb(146, 201, 201),
				MMakerPrice4_foreColor = Color.Black,

				//Level 6
				MMakerPrice5_backColor = Color.FromArgb(112, 184, 184),
				MMakerPrice5_foreColor = Color.Black,

				//ALL Levels after Level 6
				MMakerPrice6_backColor = Color.FromArgb(83, 166, 166),
				MMakerPrice6_foreColor = Color.Black,

				//LULD Level
				MMakerPriceLULD_backColor = Color.Red,
				MMakerPriceLULD_foreColor = Color.White,
			};

			// The Row, AlternateRow and RowWithStory colors are not set here, so they stay
			// Color.Empty unless a caller assigns them.
			newsColors = new News()
			{
				//Default
				Default_foreColor = Color.Black,
				Default_backColor = Color.White,

				Grid_Color = Color.Black,
				FocusRectangle_Color = Color.Red,

				HighlightRow_foreColor = Color.Black,
				HighlightRow_backColor = Color.White,

				TableHeaders_foreColor = Color.Black,
				TableHeaders_backColor = Color.White,

				TitleHeader_foreColor = Color.Black,
				TitleHeader_backColor = Color.White,

				WindowBackground_foreColor = Color.Black,
				WindowBackground_backColor = Color.White,

				NavigationButtons_foreColor = Color.Black,
				NavigationButtons_backColor = Color.White,
			};
			// The plain and alternate rows get identical colors, so rows show no striping until
			// one of the alternate colors is changed.
			topTenColors = new TopTen()
			{
				//Default
				DefaultRow_foreColor = Color.Black,
				DefaultAlternateRow_foreColor = Color.Black,
				DefaultRow_backColor = Color.White,
				DefaultAlternateRow_backColor = Color.White,
			};
			// These lists start empty. Entries are added through the list properties below.
			ordersPositionColors = new List<Entities.SetupColor>();
			openPositionColors = new List<Entities.SetupColor>();
			ordersHistoryColors = new List<Entities.SetupColor>();
			qQuotesColors = new List<Entities.SetupColor>();
		}

		#region Properties
		/// <summary>
		/// Because TimeSales and the other palettes are structs, the getter returns a copy.
		/// Assigning a member on the result directly, such as TimeSalesColors.Default_ForeColor =
		/// x, does not compile. To change one color, copy the struct, modify the copy, and assign
		/// it back through the setter.
		/// </summary>
		public TimeSales TimeSalesColors { get { return this.timeSalesColors; } set { this.timeSalesColors = value; } }
		public LevelIIColors LevelIIColorsDalmeTix { get { return this.levelIIColorsDalmeTix; } set { this.levelIIColorsDalmeTix = value; } }
		public LevelIIColors LevelIIColorsClassic { get { return this.levelIIColorsClassic; } set { this.levelIIColorsClassic = value; } }
		public LevelIIColors LevelIIColorsSterlingGreen { get { return this.levelIIColorsSterlingGreen; } set { this.levelIIColorsSterlingGreen = value; } }
		public News NewsColors { get { return this.newsColors; } set { this.newsColors = value; } }
		public TopTen TopTenColors { get { return this.topTenColors; } set { this.topTenColors = value; } }
		public Chart ChartColors { get { return this.chartColors; } set { this.chartColors = value; } }
		/// <summary>
		/// The list getters hand out the stored instance itself, so Add and Remove on it change
		/// what every holder sees. The setters replace the whole list and accept null.
		/// </summary>
		public List<Entities.SetupColor> OrdersPositionColors { get { return this.ordersPositionColors; } set { this.ordersPositionColors = value; } }
		public List<Entities.SetupColor> OpenPositionColors { get { return this.openPositionColors; } set { this.openPositionColors = value; } }
		public List<Entities.SetupColor> OrdersHistoryColors { get { return this.ordersHistoryColors; } set { this.ordersHistoryColors = value; } }
		public List<Entities.SetupColor> QQuotesColors { get { return this.qQuotesColors; } set { this.qQuotesColors = value; } }
		#endregion

		#region A - Time & Sales
		/// <summary>
		/// Default_BackColor is the only member the constructor leaves unset. Every other member
		/// here gets a value when the class is built.
		/// </summary>
		public struct TimeSales
		{
			public Color Default_BackColor { get; set; }
			public Color Default_ForeColor { get; set; }

			/// <summary>
			/// A - 0 Trade before bid
			/// </summary>
			public Color TradeBelowBid_BackColor { get; set; }

			/// <summary>
			/// D - 3 trade price between ask/bid
			/// </summary>
			public Color TradeInside_BackColor { get; set; }

			/// <summary>
			/// B - 1 trade at the bid
			/// </summary>
			public Color TradeAtTheBid_BackColor { get; set; }

			/// <summary>
			/// C - 2 trade at the ask
			/// </summary>
			public Color TradeAtTheAsk_BackColor { get; set; }

			/// <summary>
			/// E - 4 trade_above ask
			/// </summary>
			public Color TradeAboveAsk_BackColor { get; set; }

			/// <summary>
			/// Non traded BID/ASK divider
			/// </summary>
			public Color BBidAsk_BackColor { get; set; }

			/// <summary>
			/// Non traded BID/ASK divider
			/// </summary>
			public Color BBidAsk_ForeColor { get; set; }

			public Color TradeBelowBid_ForeColor { get; set; }
			public Color TradeInside_ForeColor { get; set; }
			public Color TradeAtTheBid_ForeColor { get; set; }
			public Color TradeAtTheAsk_ForeColor { get; set; }
			public Color TradeAboveAsk_ForeColor { get; set; }
		}
		#endregion

		#region B - Level II Order Book
		/// <summary>
		/// MMakerPrice1 to MMakerPrice5 are the named depth shades. MMakerPrice6 is the catch-all
		/// shade that the lookup methods return for any other level. The LULD pair is never
		/// returned by those methods and must be read directly.
		/// </summary>
		public struct LevelIIColors
		{
			public Color MMakerPrice1_foreColor { get; set; }
			public Color MMakerPrice2_foreColor { get; set; }
			public Color MMakerPrice3_foreColor { get; set; }
			public Color MMakerPrice4_foreColor { get; set; }
			public Color MMakerPrice5_foreColor { get; set; }
			public Color MMakerPrice6_foreColor { get; set; }
			public Color MMakerPriceLULD_foreColor { get; set; }

			public Color MMakerPrice1_backColor { get; set; }
			public Color MMakerPrice2_backColor { get; set; }
			public Color MMakerPrice3_backColor { get; set; }
			public Color MMakerPrice4_backColor { get; set; }
			public Color MMakerPrice5_backColor { get; set; }
			public Color MMakerPrice6_backColor { get; set; }
			public Color MMakerPriceLULD_backColor { get; set; }

			/// <summary>
			/// These are read-only aliases. They always equal the MMakerPrice6 pair, so assigning
			/// MMakerPrice6 changes them too.
			/// </summary>
			public Color MMakerPriceMaxLevel_backColor => this.MMakerPrice6_backColor;
			public Color MMakerPriceMaxLevel_foreColor => this.MMakerPrice6_foreColor;

			/// <summary>
			/// Casting a byte to an enum never throws, even when no member matches. Any value other
			/// than Level1 to Level5 therefore lands in the discard arm and gets the MMakerPrice6
			/// color, so deep levels all share one shade.
			/// </summary>
			public Color GetNextLevelBackColor(byte level)
			{
				var myLevel = (LevelIILevels)level;
				return myLevel switch
				{
					LevelIILevels.Level1 => this.MMakerPrice1_backColor,
					LevelIILevels.Level2 => this.MMakerPrice2_backColor,
					LevelIILevels.Level3 => this.MMakerPrice3_backColor,
					LevelIILevels.Level4 => this.MMakerPrice4_backColor,
					LevelIILevels.Level5 => this.MMakerPrice5_backColor,
					_ => this.MMakerPrice6_backColor
				};
			}
			/// <summary>
			/// Mirrors GetNextLevelBackColor arm for arm. If a level is added to one switch and not
			/// the other, a row's text and background will come from different depths.
			/// </summary>
			public Color GetNextLevelForeColor(byte level)
			{
				var myLevel = (LevelIILevels)level;
				return myLevel switch
				{
					LevelIILevels.Level1 => this.MMakerPrice1_foreColor,
					LevelIILevels.Level2 => this.MMakerPrice2_foreColor,
					LevelIILevels.Level3 => this.MMakerPrice3_foreColor,
					LevelIILevels.Level4 => this.MMakerPrice4_foreColor,
					LevelIILevels.Level5 => this.MMakerPrice5_foreColor,
					_ => this.MMakerPrice6_foreColor
				};
			}
		}
		#endregion

		#region C - News
		public struct News
		{
			public Color Default_foreColor { get; set; }
			public Color Grid_Color { get; set; }
			public Color FocusRectangle_Color { get; set; }
			public Color HighlightRow_foreColor { get; set; }
			public Color TableHeaders_foreColor { get; set; }
			public Color TitleHeader_foreColor { get; set; }
			public Color WindowBackground_foreColor { get; set; }
			public Color NavigationButtons_foreColor { get; set; }

			public Color Default_backColor { get; set; }
			public Color HighlightRow_backColor { get; set; }
			public Color TableHeaders_backColor { get; set; }
			public Color TitleHeader_backColor { get; set; }
			public Color WindowBackground_backColor { get; set; }
			public Color NavigationButtons_backColor { get; set; }

			public Color RowBackckground { get; set; }
			public Color RowForeground { get; set; }
			public Color AlternateRowBackground { get; set; }
			public Color AlternateRowForeground { get; set; }
			public Color RowWithStoryForeground { get; set; }
			public Color RowWithStoryBackground { get; set; }
		}
		#endregion

		#region D - Top Ten list
		public struct TopTen
		{
			public Color DefaultRow_foreColor { get; set; }
			public Color DefaultAlternateRow_foreColor { get; set; }
			public Color DefaultRow_backColor { get; set; }
			public Color DefaultAlternateRow_backColor { get; set; }
		}
		#endregion

		#region E - Chart
		/// <summary>
		/// None of these colors is set by the owning class, so any chart color a caller relies on
		/// has to be assigned through ChartColors.
		/// </summary>
		public struct Chart
		{
			public Color ForeColor { get; set; }
			public Color BackColor { get; set; }
			public Color GridColor { get; set; }
			public Color UpTickColor { get; set; }
			public Color DownTickColor { get; set; }
			public Color GradientTopColor { get; set; }
			public Color GradientBottomColor { get; set; }
		}
		#endregion

		#region F  - Orders
		/// <summary>
		/// These three wrappers each hold a single list. In a default instance that list is null,
		/// because struct fields start at their default value.
		/// </summary>
		public struct OrdersPosition
		{
			private List<Entities.SetupColor> ordersGridColors;
			public List<Entities.SetupColor> OrdersGridColors { get { return this.ordersGridColors; } set { this.ordersGridColors = value; } }
		}
		public struct OpenPositions
		{
			private List<Entities.SetupColor> openPositionsGridColors;
			public List<Entities.SetupColor> OpenPositionsGridColors { get { return this.openPositionsGridColors; } set { this.openPositionsGridColors = value; } }
		}
		public struct QQuotes
		{
			private List<Entities.SetupColor> qQuotesGridColors;
			public List<Entities.SetupColor> QQuotesGridColors { get { return this.qQuotesGridColors; } set { this.qQuotesGridColors = value; } }
		}
		#endregion
	}
}
