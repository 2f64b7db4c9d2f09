/*
 * Keeps a DevExpress grid's format conditions in step with a bound collection of definitions. When
 * the Conditions property changes, when that collection raises CollectionChanged, or when the grid
 * loads, Apply strips the conditions it made before and adds one new condition per definition.
 * Those conditions use a private subclass, so removal by type leaves other conditions alone. The
 * collection being watched is tracked in _subscribed. Only TreeListView and TableView views are
 * handled; with any other view, applying and removing do nothing.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;

using Microsoft.Xaml.Behaviors;

using caltaVan.Core.FormatConditions;


namespace caltaVan.Core.DevExpress.Behaviors;

/// <summary>
/// Applies <see cref="FormatConditionDefinition"/>s to either a TreeListView or TableView grid.
/// The view is detected from whichever DataView is attached to the grid.
/// </summary>
public sealed class FormatConditionsBehavior : Behavior<GridControl>
{
    public static readonly DependencyProperty ConditionsProperty =
        DependencyProperty.Register(
            nameof(Conditions),
            typeof( IEnumerable ),
            typeof( FormatConditionsBehavior ),
            new PropertyMetadata( null, OnConditionsChanged ) );


    /// <summary>
    /// The collection whose CollectionChanged is hooked, kept so Unsubscribe detaches that same
    /// instance; null when Conditions does not raise change notifications.
    /// </summary>
    private INotifyCollectionChanged? _subscribed;


    /// <summary>
    /// The list of format condition definitions to apply to the viewed grid.
    /// </summary>
    public IEnumerable? Conditions
    {
        get => ( IEnumerable? ) GetValue( ConditionsProperty );
        set => SetValue( ConditionsProperty, value );
    }


    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject!.Loaded += OnLoaded;

        Subscribe( Conditions as INotifyCollectionChanged );

        // Loaded will not fire again for a grid that is already loaded, so conditions are applied
        // now; otherwise OnLoaded does it.
        if( AssociatedObject!.IsLoaded )
        {
            Apply();
        }
    }

    protected override void OnDetaching()
    {
        AssociatedObject!.Loaded -= OnLoaded;

        Unsubscribe();
        RemoveGenerated();

        base.OnDetaching();
    }


    private static void OnConditionsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        if( d is not FormatConditionsBehavior behavior )
        {
            return;
        }

        // The old collection's handler is dropped before the new value is watched; if the new
        // value cannot notify, nothing is watched and its later edits show only when the property
        // is set again.
        behavior.Unsubscribe();
        behavior.Subscribe( e.NewValue as INotifyCollectionChanged );

        if( behavior.AssociatedObject?.IsLoaded == true )
        {
            behavior.Apply();
        }
    }

    private void OnLoaded( object sender, RoutedEventArgs e )
    {
        // The handler removes itself, so a later reload of the grid does not reapply; later
        // updates come only from property and collection changes.
        AssociatedObject!.Loaded -= OnLoaded;
        Apply();
    }

    private void Subscribe( INotifyCollectionChanged? notify )
    {
        if( notify is null )
        {
            return;
        }

        _subscribed = notify;
        _subscribed.CollectionChanged += OnCollectionChanged;
    }

    private void Unsubscribe()
    {
        if( _subscribed is null )
        {
            return;
        }

        _subscribed.CollectionChanged -= OnCollectionChanged;
        _subscribed = null;
    }

    private void OnCollectionChanged( object? sender, NotifyCollectionChangedEventArgs e )
    {
        Apply();
    }


    /// <summary>
    /// Returns with no change while the grid has no supported view.
    /// </summary>
    private void Apply()
    {
        FormatConditionCollection? formatConditions = GetFormatConditions();
        if( formatConditions is null )
        {
            return;
        }

        // Only remove conditions we generated, so we never disturb ones defined inline in XAML.
        RemoveGenerated( formatConditions );

        // A null Conditions still clears earlier generated conditions, because the removal above
        // runs first.
        if( Conditions is null )
        {
            return;
        }

        // Items that are not FormatConditionDefinition are skipped without error.
        foreach( object? definitionObject in Conditions )
        {
            if( definitionObject is FormatConditionDefinition definition )
            {
                formatConditions.Add( Create( definition ) );
            }
        }
    }

    private void RemoveGenerated()
    {
        RemoveGenerated( GetFormatConditions() );
    }

    private static void RemoveGenerated( FormatConditionCollection? formatConditions )
    {
        if( formatConditions is null )
        {
            return;
        }

        // The loop walks backward so RemoveAt does not shift entries not yet checked; with
        // generated items at 1 and 2, index 2 goes first, then 1, and index 0 stays.
        for( int i = formatConditions.Count - 1; i >= 0; i-- )
        {
            if( formatConditions[i] is GeneratedFormatCondition )
            {
                formatConditions.RemoveAt( i );
            }
        }
    }

    private GeneratedFormatCondition Create( FormatConditionDefinition definition )
    {
        GeneratedFormatCondition condition = new()
        {
            FieldName = definition.FieldName,
            ApplyToRow = definition.ApplyToRow,
        };

        // A non-blank Expression wins and Comparison and Value are ignored; otherwise Comparison
        // becomes the ValueRule and Value becomes Value1.
        if( !string.IsNullOrWhiteSpace( definition.Expression ) )
        {
            condition.Expression = definition.Expression;
        }
        else
        {
            condition.ValueRule = ToValueRule( definition.Comparison );
            condition.Value1 = definition.Value;
        }

        Format format = new();
        bool hasAppearance = false;

        Brush? foreground = ResolveBrush( definition.Appearance?.ForegroundKey );
        if( foreground is not null )
        {
            format.Foreground = foreground;
            hasAppearance = true;
        }

        Brush? background = ResolveBrush( definition.Appearance?.BackgroundKey );
        if( background is not null )
        {
            format.Background = background;
            hasAppearance = true;
        }

        // Format is set only when at least one brush resolved, so a definition with no usable keys
        // yields a condition with no Format.
        if( hasAppearance )
        {
            condition.Format = format;
        }

        return condition;
    }

    private Brush? ResolveBrush( string? resourceKey )
    {
        // A key is looked up from the grid through its resource scopes; a missing key or a
        // resource that is not a Brush gives null, so that color is left out.
        return string.IsNullOrEmpty( resourceKey )
            ? null
            : AssociatedObject!.TryFindResource( resourceKey ) as Brush;
    }

    /// <summary>
    /// Any comparison other than Equal, Greater or Less maps to ConditionRule.Expression.
    /// </summary>
    private static ConditionRule ToValueRule( FormatComparison comparison ) => comparison switch
    {
        FormatComparison.Equal => ConditionRule.Equal,
        FormatComparison.Greater => ConditionRule.Greater,
        FormatComparison.Less => ConditionRule.Less,
        _ => ConditionRule.Expression,
    };

    private FormatConditionCollection? GetFormatConditions()
    {
        // DevExpress grids expose the view via GridControl.View, which is the attached
        // object's current DataView; FormatConditionCollection lives on the view.
        DataViewBase? view = AssociatedObject?.View;

        // A null or other view type gives null, which makes callers skip their work.
        return view switch
        {
            TreeListView treeView => treeView.FormatConditions,
            TableView tableView => tableView.FormatConditions,
            _ => null,
        };
    }


    /// <summary>
    /// A format condition created from a <see cref="FormatConditionDefinition"/>;
    /// marked so it can be removed without disturbing conditions defined in XAML.
    /// </summary>
    private sealed class GeneratedFormatCondition : FormatCondition
    {
    }
}
