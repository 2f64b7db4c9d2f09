/*
 * Adapts an Infragistics UltraScrollBar to the BaseChartScrollBar contract, so a chart gets a flat
 * horizontal scroll bar inside the panel it is given. The factory's static constructor installs
 * itself as the factory Instance, and CreateScrollBar builds a new wrapper for each chart. Each
 * property reads or writes the wrapped control directly. Setters called from a non-UI thread are
 * marshalled through Invoke, which blocks until the UI thread has applied the value.
 */
using System;
using System.Windows.Forms;
using System.Windows.Interop;
using caltaVan.Extensions;
using caltaVan.UI;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinTabControl;

using CybeVio;

using RalvoLio.Controls;

namespace caltaVan.Forms;


public class UltraChartScrollBarFactory : ChartScrollBarFactory
{
  /// <summary>
  /// Runs once, before the first use of this type, so the factory assignment happens without any
  /// explicit registration call.
  /// </summary>
  static UltraChartScrollBarFactory()
  {
    Instance = new UltraChartScrollBarFactory();
  }

  public override BaseChartScrollBar CreateScrollBar(Control chart, Panel parent)
  {
    return new UltraChartScrollBar(chart, parent);
  }
}


public class UltraChartScrollBar: BaseChartScrollBar
{
  public UltraScrollBar ScrollBar { get; }
  /// <summary>
  /// A field initializer, so it is resolved before the base constructor runs and is ready when the
  /// constructor body applies colors.
  /// </summary>
  public WinFormsColoringManager Coloring { get; } = ServicesUtils.ServiceForView<WinFormsColoringManager>();

  public UltraChartScrollBar(Control chart, Panel parent) : base(chart, parent)
  {
    // The bar leaves 145 pixels free on the right of the parent, so a 945-pixel panel gives an
    // 800-pixel bar. The left, right and bottom anchors keep that gap when the panel is resized.
    ScrollBar = new UltraScrollBar
    {
      TabStop = false,
      Left = 0,
      Top = 0,
      Orientation = System.Windows.Forms.Orientation.Horizontal,
      Width = Parent.Width - 145,
      Anchor = AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right,
      Parent = Parent,

      UseAppStyling = false,
      UseOsThemes = DefaultableBoolean.False,
      UseFlatMode = DefaultableBoolean.True,
    };

    // The track uses the editor colors, while the buttons and thumb share the editor-button
    // colors.
    ScrollBar.Appearance.ApplyColorsFrom(Coloring.AppearanceEditors);
    ScrollBar.ButtonAppearance.ApplyColorsFrom(Coloring.AppearanceEditorBtns);
    ScrollBar.ThumbAppearance.ApplyColorsFrom(Coloring.AppearanceEditorBtns);
  }


  /// <summary>
  /// Each call adds another subscription, so calling it twice makes the handler run twice per
  /// change.
  /// </summary>
  public override void SetOnValueChanged(EventHandler handler)
  {
    ScrollBar.ValueChanged += handler;
  }


  public override void Invalidate()
  {
    ScrollBar.Invalidate();
  }


  public override bool Visible
  {
    get
    {
      return ScrollBar.Visible;
    }
    set
    {
      // Writing to the control from another thread would throw a cross-thread exception, so the
      // write is sent to the UI thread instead.
      if (ScrollBar.InvokeRequired)
      {
        Action uiCall = () =>
        {
          ScrollBar.Visible = value;
        };

        ScrollBar.Invoke(uiCall);

        // Returning here stops the direct write below from also running on the calling thread.
        return;
      }

      ScrollBar.Visible = value;
    }
  }


  public override int Minimum
  {
    get
    {
      return ScrollBar.Minimum;
    }
    set
    {
      if (ScrollBar.InvokeRequired)
      {
        Action uiCall = () =>
        {
          ScrollBar.Minimum = value;
        };

        ScrollBar.Invoke(uiCall);

        return;
      }

      ScrollBar.Minimum = value;
    }
  }


  public override int Maximum
  {
    get
    {
      return ScrollBar.Maximum;
    }
    set
    {
      if (ScrollBar.InvokeRequired)
      {
        Action uiCall = () =>
        {
          ScrollBar.Maximum = value;
        };

        ScrollBar.Invoke(uiCall);

        return;
      }

      ScrollBar.Maximum = value;
    }
  }


  public override int Value
  {
    get
    {
      return ScrollBar.Value;
    }
    set
    {
      if (ScrollBar.InvokeRequired)
      {
        Action uiCall = () =>
        {
          ScrollBar.Value = value;
        };

        ScrollBar.Invoke(uiCall);

        return;
      }

      ScrollBar.Value = value;
    }
  }


  public override int SmallChange
  {
    get
    {
      return ScrollBar.SmallChange;
    }
    set
    {
      if (ScrollBar.InvokeRequired)
      {
        Action uiCall = () =>
        {
          ScrollBar.SmallChange = value;
        };

        ScrollBar.Invoke(uiCall);

        return;
      }

      ScrollBar.SmallChange = value;
    }
  }


  public override int LargeChange
  {
    get
    {
      return ScrollBar.LargeChange;
    }
    set
    {
      if (ScrollBar.InvokeRequired)
      {
        Action uiCall = () =>
        {
          ScrollBar.LargeChange = value;
        };

        ScrollBar.Invoke(uiCall);

        return;
      }

      ScrollBar.LargeChange = value;
    }
  }
}
