/*
 * A WPF user control whose code-behind only registers three bindable dependency properties and
 * loads its markup. Through them a hosting view supplies column definitions, the Level1ViewModel
 * rows and a command for selecting an item. All three default to null until bound.
 */
using DevExpress.Xpf.Grid;
using caltaVan.Core.Columns;
using caltaVan.ViewModels.Level1;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.Views {
    /// <summary>
    /// Interaction logic for Level1GridView.xaml
    /// </summary>
    public partial class Level1GridView : UserControl {
        /// <summary>
        /// Typed as BindingList so additions, removals and item changes raise ListChanged
        /// notifications. The value is only stored here.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns), typeof(System.ComponentModel.BindingList<Column>), typeof(Level1GridView), new PropertyMetadata(null));
        public System.ComponentModel.BindingList<Column> Columns {
            get => (System.ComponentModel.BindingList<Column>)GetValue(ColumnsProperty);
            set => SetValue(ColumnsProperty, value);
        }

        /// <summary>
        /// Accepts any sequence of Level1ViewModel. The property itself does not watch the
        /// collection for changes.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(IEnumerable<Level1ViewModel>), typeof(Level1GridView), new PropertyMetadata(null));
        public IEnumerable<Level1ViewModel> Items {
            get => (IEnumerable<Level1ViewModel>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public static readonly DependencyProperty SelectItemCommandProperty = DependencyProperty.Register(nameof(SelectItemCommand), typeof(ICommand), typeof(Level1GridView), new PropertyMetadata(null));
        public ICommand SelectItemCommand {
            get => (ICommand)GetValue(SelectItemCommandProperty);
            set => SetValue(SelectItemCommandProperty, value);
        }

        /// <summary>
        /// InitializeComponent loads the XAML markup. It has to run before any named element from
        /// that markup is touched.
        /// </summary>
        public Level1GridView() {
            InitializeComponent();
        }
    }

}
