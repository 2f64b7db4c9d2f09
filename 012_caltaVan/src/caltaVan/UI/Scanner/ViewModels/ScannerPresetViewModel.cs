/*
 * View model for one scanner preset, with change notification through ObservableObject. Only Name,
 * Group, Columns and Request are persisted. IsReadOnly, IsDirty, Filters and OrderBy carry
 * JsonIgnore, so presets read back from JSON are always editable and not dirty.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using caltaVan.UI.Scanner.Extensions;
using RalvoLio.Models.Scanner.Requests;

namespace caltaVan.UI.Scanner.ViewModels;

[System.Diagnostics.DebuggerDisplay("Scanner: {Name}, IsReadOnly: {IsReadOnly}")]
public class ScannerPresetViewModel : ObservableObject
{

    private string _name;
    private string _group;
    private bool _isReadOnly;
    private IReadOnlyList<string> _columns;
    private bool _isDirty;
    private IReadOnlyList<ScannerSearchFilter> _filters;
    private ScannerSearch _request;
    public const string DefaultName = "New scan";

    /// <summary>
    /// Starts as a fresh instance rather than the type's default.
    /// </summary>
    private ScannerSearchOrderBy _orderBy = new ScannerSearchOrderBy();
    
    public ScannerPresetViewModel(string name) 
   {
       Name = name;
   }


   public string Group
   {
       get => _group;
       set => SetProperty(ref _group, value);
   }

   public string Name
   {
       get => _name;
       set => SetProperty(ref _name, value);
   }

   /// <summary>
   /// Not persisted, so every preset deserialized from the presets file comes back with IsReadOnly
   /// false.
   /// </summary>
   [JsonIgnore]
   public bool IsReadOnly
   {
       get => _isReadOnly;
       set => SetProperty(ref _isReadOnly, value);
   }

   public IReadOnlyList<string> Columns
   {
       get => _columns;
       set => SetProperty(ref _columns, value);
   }

   [JsonIgnore]
   public bool IsDirty
   {
       get => _isDirty;
       set => SetProperty(ref _isDirty, value);
   }

   /// <summary>
   /// This setter does not call SetProperty. It stores the value and runs LoadRequest each time a
   /// different instance is assigned.
   /// </summary>
   public ScannerSearch Request
   {
       get => _request;
       set
       {
           // The check is by reference, so assigning the same instance again skips LoadRequest. An
           // equal but separate instance does not skip it.
           if (ReferenceEquals(_request, value)) return;
           _request = value;
           this.LoadRequest();
       }
   }

   [JsonIgnore]
   public IReadOnlyList<ScannerSearchFilter> Filters
   {
       get => _filters;
       set => SetProperty(ref _filters, value);
   }

   [JsonIgnore]
   public ScannerSearchOrderBy OrderBy
   {
       get => _orderBy;
       set => SetProperty(ref _orderBy, value);
   }
}
