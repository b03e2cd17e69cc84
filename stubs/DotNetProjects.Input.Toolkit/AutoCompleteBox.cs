// Stand-in for the AutoCompleteBox of the assembly DotNetProjects.Input.Toolkit, which NuGet does not
// serve here: a small working control with only what the program's MainWindow uses of it.

using System.Collections;
using System.Linq;
using System.Windows.Input;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    /// <summary>
    /// An editable text box with a drop-down list ("Selector") of the items whose ValueMemberPath
    /// value passes TextFilter. A pick from the list sets SelectedItem and Text; text equal to an
    /// item's value selects that item.
    /// </summary>
    public class AutoCompleteBox : Control
    {
        private const string DefaultTemplate =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>" +
            "<Grid>" +
            "<TextBox x:Name='TextBox' Text='{Binding Text, RelativeSource={RelativeSource TemplatedParent}, UpdateSourceTrigger=PropertyChanged}'/>" +
            "<Popup StaysOpen='False' Placement='Bottom' IsOpen='{Binding IsDropDownOpen, RelativeSource={RelativeSource TemplatedParent}}'>" +
            "<ListBox x:Name='Selector' MaxHeight='300' MinWidth='{Binding ActualWidth, ElementName=TextBox}' ItemTemplate='{Binding ItemTemplate, RelativeSource={RelativeSource TemplatedParent}}'/>" +
            "</Popup>" +
            "</Grid>" +
            "</ControlTemplate>";

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(AutoCompleteBox),
            new PropertyMetadata(null, (d, e) => ((AutoCompleteBox)d).UpdateList()));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(AutoCompleteBox));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((AutoCompleteBox)d).OnTextChanged()));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((AutoCompleteBox)d).OnSelectedItemChanged(e)));
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(nameof(IsDropDownOpen), typeof(bool), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent(nameof(TextChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AutoCompleteBox));
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(AutoCompleteBox));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsDropDownOpen { get => (bool)GetValue(IsDropDownOpenProperty); set => SetValue(IsDropDownOpenProperty, value); }

        /// <summary>
        /// The property of an item that gives its value; the item itself when null.
        /// </summary>
        public string ValueMemberPath { get; set; }

        /// <summary>
        /// Takes the search text and an item's value; an item is listed when it returns true. With
        /// no filter every item is listed.
        /// </summary>
        public Func<string, string, bool> TextFilter { get; set; }

        public event RoutedEventHandler TextChanged { add => AddHandler(TextChangedEvent, value); remove => RemoveHandler(TextChangedEvent, value); }
        public event SelectionChangedEventHandler SelectionChanged { add => AddHandler(SelectionChangedEvent, value); remove => RemoveHandler(SelectionChangedEvent, value); }

        private TextBox TextBox;
        private ListBox Selector;

        public AutoCompleteBox()
        {
            Template = (ControlTemplate)XamlReader.Parse(DefaultTemplate);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            TextBox = (TextBox)GetTemplateChild("TextBox");
            Selector = (ListBox)GetTemplateChild("Selector");
            Selector.PreviewMouseLeftButtonUp += (sender, e) => Pick();
            Selector.SelectionChanged += (sender, e) => Selector.ScrollIntoView(Selector.SelectedItem);
            UpdateList();
        }

        private string ValueOf(object item)
        {
            var value = ValueMemberPath == null ? item : item?.GetType().GetProperty(ValueMemberPath)?.GetValue(item);
            return value?.ToString() ?? "";
        }

        /// <summary>
        /// Lists the items that pass TextFilter and selects the one whose value is the text.
        /// </summary>
        private void UpdateList()
        {
            var items = ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
            if (Selector != null)
                Selector.ItemsSource = items.Where(item => TextFilter == null || TextFilter(Text ?? "", ValueOf(item))).ToList();
            SelectedItem = items.FirstOrDefault(item => ValueOf(item) == Text);
        }

        private void OnTextChanged()
        {
            UpdateList();
            // Typing opens the list; text set from outside does not.
            if (IsKeyboardFocusWithin)
                IsDropDownOpen = true;
            RaiseEvent(new RoutedEventArgs(TextChangedEvent, this));
        }

        private void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent,
                e.OldValue == null ? new object[0] : new[] { e.OldValue },
                e.NewValue == null ? new object[0] : new[] { e.NewValue }));
        }

        /// <summary>
        /// Takes the item chosen in the list: its value becomes the text, which selects it.
        /// </summary>
        private void Pick()
        {
            var item = Selector.SelectedItem;
            if (item == null)
                return;
            Text = ValueOf(item);
            IsDropDownOpen = false;
            TextBox.Focus();
            TextBox.CaretIndex = TextBox.Text.Length;
        }

        /// <summary>
        /// Down and Up move through the list, and Return picks.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                case Key.Down:
                    IsDropDownOpen = true;
                    if (Selector.SelectedIndex < Selector.Items.Count - 1)
                        Selector.SelectedIndex++;
                    e.Handled = true;
                    break;
                case Key.Up:
                    if (Selector.SelectedIndex > 0)
                        Selector.SelectedIndex--;
                    e.Handled = true;
                    break;
                case Key.Return:
                    if (IsDropDownOpen)
                        Pick();
                    break;
            }
        }

        /// <summary>
        /// Focus given to the box goes on to its text box.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.OriginalSource == this)
                TextBox?.Focus();
        }
    }
}
