/*
 * A WPF control that shows a colored message strip from a payload and hides it again. Setting
 * Payload runs UpdateView through the property-changed callback, which fills the template parts
 * and calls Accumulate on a five-second cooldown. When the cooldown fires, or HideSnackBarCommand
 * runs, OnCoolDown clears Payload and hides the border on the dispatcher. The parts and cooldown
 * exist only after OnApplyTemplate, which calls UpdateView so an earlier payload is shown then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using BaseUtils;
using CommunityToolkit.Mvvm.Input;
using RalvoLio.Models.Threading;
using RalvoLio.DataClient;

namespace caltaVan.UI.SnackBar;
[TemplatePart(Name = PART_Border, Type = typeof(Border))]
[TemplatePart(Name = PART_TextBlock, Type = typeof(TextBlock))]
public class SnackBar : Control
{
    public const string PART_Border = "PART_Border";
    public const string PART_TextBlock = "PART_TextBlock";

    private Border _border;
    private TextBlock _textBlock;
    private EventCooldown _cooldown;
    private readonly Dispatcher? _dispatcher;

    public static readonly DependencyProperty SnackPayloadProperty =
          DependencyProperty.Register(nameof(Payload),
             typeof(SnackPayload),
             typeof(SnackBar),
             new FrameworkPropertyMetadata(SnackPayload.Default, OnPayloadChanged));

    public static readonly DependencyProperty HideSnackBarCommandProperty =
          DependencyProperty.Register(nameof(HideSnackBarCommand),
             typeof(ICommand),
             typeof(SnackBar),
             new FrameworkPropertyMetadata(null));

    static SnackBar()
    {
        Type type = typeof(SnackBar);
        DefaultStyleKeyProperty.OverrideMetadata(type,
           new FrameworkPropertyMetadata(type));
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        _border = Template.FindName(PART_Border, this) as Border;
        _textBlock = Template.FindName(PART_TextBlock, this) as TextBlock;
        // OnCoolDown goes through _dispatcher.Invoke, so this callback may arrive off the UI
        // thread.
        _cooldown = new EventCooldown(TimeSpan.FromSeconds(5), OnCoolDown);
        // The command shares OnCoolDown with the cooldown, so it hides the bar at once.
        HideSnackBarCommand = new RelayCommand(OnCoolDown);

        UpdateView();
    }

    public SnackPayload Payload
    {
        get => (SnackPayload)GetValue(SnackPayloadProperty);
        set => SetValue(SnackPayloadProperty, value);
    }

    public ICommand HideSnackBarCommand
    {
        get => (ICommand)GetValue(HideSnackBarCommandProperty);
        set => SetValue(HideSnackBarCommandProperty, value);
    }

    private static void OnPayloadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var snackBar = (SnackBar)d;
        snackBar.UpdateView();
    }

    private void OnCoolDown()
    {
        _dispatcher.Invoke(() =>
        {
            // Resetting Payload runs UpdateView again, which returns early on the empty message,
            // so the cooldown is not triggered again.
            Payload = new(string.Empty);
            if (_border is not null)
            {
                _border.Visibility = Visibility.Hidden;
            }
        });
    }

    private void UpdateView()
    {
        // isValid defaults to false, so new SnackPayload("Saved") is never shown; callers must
        // pass isValid: true.
        if (Payload == null || Payload.Message.IsNullOrEmpty() || !Payload.IsValid)
        {
            return;
        }

        if (_border is not null)
        {
            // Red for errors, green otherwise.
            _border.Background = Payload.IsError ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.Green);
            _border.Visibility = Visibility.Visible;
        }


        if (_textBlock is not null)
        {
            _textBlock.Text = Payload.Message;
        }

        _cooldown?.Accumulate();
    }

    /// <summary>
    /// If ServicesProvider.Services is null, _dispatcher stays null.
    /// </summary>
    public SnackBar() => _dispatcher = ServicesProvider.Services?.GetRequiredService<Dispatcher>();   
}

public class SnackPayload(string message, bool isError = false, bool isValid = false)
{
    public string Message { get; set; } = message;
    public bool IsError { get; set; } = isError;
    public bool IsValid { get; set; } = isValid;
    /// <summary>
    /// Each read returns a new empty payload that is not valid.
    /// </summary>
    public static SnackPayload Default => new SnackPayload(string.Empty);
}
