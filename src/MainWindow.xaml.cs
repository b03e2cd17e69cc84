/*
 * Drives the main window of a tool that decodes and re-encodes injector codes with the help of an
 * external decoder device on a serial port. The user picks a manufacturer, then an injector whose
 * Code.Factory supplies a Code.Info (alphabet and length), and types a code that is filtered to
 * that alphabet. Decoding sets Code, and UpdateControls then builds one grid row of bound controls
 * per shown parameter; the sliders edit the values and Encode writes Code.ToString() into
 * NewCodeBox. UpdateControls recomputes which controls are enabled after every relevant change.
 * The device status is polled with "?STATUS;" every ten seconds and when the Wait countdown runs
 * out, and a window hook rescans the ports when devices come and go.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using PInvoke;

using static JetCode.Code;
using static JetCode.Comm;
using static JetCode.Comm.Message;


namespace JetCode
    {
public partial class MainWindow : INotifyPropertyChanged
    {
    /// <summary>
    /// Unlike CodeInfo and Code, setting this only raises PropertyChanged and does not rerun
    /// UpdateControls.
    /// </summary>
    public Dictionary<string, Code.Factory> InjectorsList { get => _InjectorsList; set { _InjectorsList = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InjectorsList))); } }

    /// <summary>
    /// Setting CodeInfo reruns UpdateControls, so the Decode button's length check follows the
    /// injector that is currently selected.
    /// </summary>
    public Code.Info CodeInfo { get => _CodeInfo; private set { _CodeInfo = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CodeInfo))); UpdateControls(); } }
    /// <summary>
    /// UpdateControls builds the parameter rows when Code becomes non-null and removes them when it
    /// becomes null, so assigning Code is how the rows appear and disappear.
    /// </summary>
    public Code Code { get => _Code; private set { _Code = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Code))); UpdateControls(); } }

    public string Decoder { get => _Decoder; private set { _Decoder = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Decoder))); } }
    /// <summary>
    /// Null means the value is unknown. CommError clears all three, and QueryStatus fills them from
    /// the device reply.
    /// </summary>
    public uint? Count { get => _Count; private set { _Count = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count))); } }
    public uint? Available { get => _Available; private set { _Available = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Available))); } }
    /// <summary>
    /// A non-null Wait is a countdown in seconds that Timer1s decrements, and QueryStatus runs when
    /// it reaches zero. A reported wait of zero is stored as null, which stops the countdown.
    /// </summary>
    public uint? Wait { get => _Wait; private set { _Wait = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Wait))); } }


    private Dictionary<string, Code.Factory> _InjectorsList;

    private Code.Info _CodeInfo;
    private Code _Code;

    private string _Decoder;

    private uint? _Count, _Available, _Wait;

    /// <summary>
    /// This is the "Selector" list inside InjectorBox's template. It is looked up on Loaded and
    /// used for PageUp/PageDown paging.
    /// </summary>
    private ListBox InjectorListBox;


    /// <summary>
    /// Holds one grid row of five controls in columns 0 to 4, all bound by path to
    /// Code.Parameters[parameter]. The row is the visible position and the parameter is the index
    /// into Parameters; these differ when parameters are hidden. With parameters 0, 1 and 2 and
    /// parameter 1 hidden, rows 0 and 1 show parameters 0 and 2.
    /// </summary>
    class ParameterUI
        {
        public Label NameLabel;
        public Label Info1Label, Info2Label;

        public Slider ValueSlider;
        public Label ValueBox;

        public Label UnitLabel;
        /// <summary>
        /// This stack panel puts Info1Label above Info2Label in column 1. Dispose removes it as one
        /// unit.
        /// </summary>
        private readonly StackPanel s;

        private readonly MainWindow window;


        /// <summary>
        /// The bindings have no explicit source, so they resolve against the window, which is its
        /// own DataContext.
        /// </summary>
        public ParameterUI(MainWindow window, int row, int parameter)
            {
            this.window = window;

            // NameLabel
            NameLabel = new()
                {
                FontSize = 28,
                FontWeight = FontWeights.Bold,
                VerticalContentAlignment = VerticalAlignment.Center,
                Padding = new Thickness(2, 0, 2, 0)
                };
            NameLabel.SetBinding(ContentProperty, new Binding($"Code.Parameters[{parameter}].Name"));
            Grid.SetColumn(NameLabel, 0);
            Grid.SetRow(NameLabel, row);

            window.ParametersGrid.Children.Add(NameLabel);

            // Info1Label + Info2Label
            Info1Label = new()
                {
                FontSize = 16,
                Padding = new Thickness(2, 0, 2, 0),
                Margin = new Thickness(0, -2, 0, -2),
                HorizontalContentAlignment = HorizontalAlignment.Center
                };
            Info1Label.SetBinding(ContentProperty, new Binding($"Code.Parameters[{parameter}].Info1"));

            Info2Label = new()
                {
                FontSize = 16,
                Padding = new Thickness(2, 0, 2, 0),
                Margin = new Thickness(0, -2, 0, -2),
                HorizontalContentAlignment = HorizontalAlignment.Center
                };
            Info2Label.SetBinding(ContentProperty, new Binding($"Code.Parameters[{parameter}].Info2"));

            s = new()
                {
                VerticalAlignment = VerticalAlignment.Center
                };
            s.Children.Add(Info1Label);
            s.Children.Add(Info2Label);
            Grid.SetColumn(s, 1);
            Grid.SetRow(s, row);

            window.ParametersGrid.Children.Add(s);

            // ValueSlider
            ValueSlider = new()
                {
                Margin = new Thickness(4, 16, 0, 16),
                VerticalAlignment = VerticalAlignment.Center,
                IsSnapToTickEnabled = true
                };
            ValueSlider.SetBinding(Slider.MinimumProperty, new Binding($"Code.Parameters[{parameter}].MinValue"));
            ValueSlider.SetBinding(Slider.MaximumProperty, new Binding($"Code.Parameters[{parameter}].MaxValue"));
            ValueSlider.SetBinding(Slider.SmallChangeProperty, new Binding($"Code.Parameters[{parameter}].Step"));
            ValueSlider.SetBinding(Slider.LargeChangeProperty, new Binding($"Code.Parameters[{parameter}].Step"));
            // Small change, large change and tick spacing all equal Step, and with snapping on,
            // the slider only stops on Step multiples counted from Minimum.
            ValueSlider.SetBinding(Slider.TickFrequencyProperty, new Binding($"Code.Parameters[{parameter}].Step"));
            // Slider.Value binds two-way by default, so moving the slider writes straight into the
            // parameter's Value.
            ValueSlider.SetBinding(Slider.ValueProperty, new Binding($"Code.Parameters[{parameter}].Value"));
            Grid.SetColumn(ValueSlider, 2);
            Grid.SetRow(ValueSlider, row);

            window.ParametersGrid.Children.Add(ValueSlider);

            // ValueChanged clears NewCodeBox, so an encoded code is never shown next to values
            // that have since changed.
            ValueSlider.ValueChanged += window.ValueSlider_ValueChanged;
            ValueSlider.KeyDown += window.ValueSlider_KeyDown;
            ValueSlider.MouseWheel += window.ValueSlider_MouseWheel;

            // ValueBox
            ValueBox = new()
                {
                FontSize = 16,
                VerticalContentAlignment = VerticalAlignment.Center,
                HorizontalContentAlignment = HorizontalAlignment.Right,
                Padding = new Thickness(2, 0, 2, 0)
                };
            ValueBox.SetBinding(ContentProperty, new Binding($"Code.Parameters[{parameter}].Value"));
            ValueBox.SetBinding(ContentStringFormatProperty, new Binding($"Code.Parameters[{parameter}].Format"));
            // The converter ignores the bound value and asks the parameter whether it is in range.
            // Binding to Value only makes the colour re-evaluate whenever the value changes.
            ValueBox.SetBinding(ForegroundProperty, new Binding($"Code.Parameters[{parameter}].Value")
                    {
                    Converter = new LimitColorConverter(window, parameter)
                    });
            Grid.SetColumn(ValueBox, 3);
            Grid.SetRow(ValueBox, row);

            window.ParametersGrid.Children.Add(ValueBox);

            // UnitLabel
            UnitLabel = new Label()
                {
                FontSize = 16,
                VerticalContentAlignment = VerticalAlignment.Center,
                Padding = new Thickness(2, 0, 2, 0)
                };
            UnitLabel.SetBinding(ContentProperty, new Binding($"Code.Parameters[{parameter}].Unit"));
            UnitLabel.SetBinding(ForegroundProperty, new Binding($"Code.Parameters[{parameter}].Value")
                    {
                    Converter = new LimitColorConverter(window, parameter)
                    });
            Grid.SetColumn(UnitLabel, 4);
            Grid.SetRow(UnitLabel, row);

            window.ParametersGrid.Children.Add(UnitLabel);
            }

        /// <summary>
        /// Takes the row's controls out of ParametersGrid and detaches the window's slider
        /// handlers. The row definition itself is cleared by RemoveParameterUIArray.
        /// </summary>
        public void Dispose()
            {
            window.ParametersGrid.Children.Remove(NameLabel);
            window.ParametersGrid.Children.Remove(s);

            ValueSlider.ValueChanged -= window.ValueSlider_ValueChanged;
            ValueSlider.KeyDown -= window.ValueSlider_KeyDown;
            ValueSlider.MouseWheel -= window.ValueSlider_MouseWheel;
            window.ParametersGrid.Children.Remove(ValueSlider);

            window.ParametersGrid.Children.Remove(ValueBox);

            window.ParametersGrid.Children.Remove(UnitLabel);
            }
        }

    /// <summary>
    /// Null means no parameter rows exist. UpdateControls, the key handlers and the Encode button's
    /// state test it.
    /// </summary>
    private List<ParameterUI> ParametersUI;


    /// <summary>
    /// Row p advances only for parameters with Show set, so the rows stay contiguous. Each row gets
    /// its own auto-height RowDefinition.
    /// </summary>
    private void CreateParameterUIArray()
        {
        ParametersUI = new();

        int p = 0;

        for (int k = 0; k < Code.Parameters.Length; k++)
            if (Code.Parameters[k].Show)
                {
                ParametersGrid.RowDefinitions.Add(new() { Height = GridLength.Auto });
                ParametersUI.Add(new(this, p++, k));
                }
        }

    /// <summary>
    /// Resetting to null lets UpdateControls build a fresh set for the next Code.
    /// </summary>
    private void RemoveParameterUIArray()
        {
        foreach (var p in ParametersUI)
            p.Dispose();

        ParametersUI = null;
        ParametersGrid.RowDefinitions.Clear();
        }


    /// <summary>
    /// The code box is enabled only when the injector text exactly equals the selected entry's key
    /// and that entry has a factory. Decode also needs the entered code to be exactly
    /// CodeInfo.Length long. Encode needs parameter rows and an empty NewCodeBox, so after an
    /// encode it stays disabled until a value change clears the box.
    /// </summary>
    private void UpdateControls()
        {
        InjectorBox.IsEnabled = ManufacturerBox.SelectedValue != null;
        InjectorCodeBox.IsEnabled = InjectorBox.SelectedItem != null && InjectorBox.Text == ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Key
            ? ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Value != null : false;

        DecodeButton.IsEnabled = CodeInfo != null && InjectorCodeBox.IsEnabled && InjectorCodeBox.Text.Length == CodeInfo.Length;

        if (Code != null && ParametersUI == null)
            CreateParameterUIArray();
        if (Code == null && ParametersUI != null)
            RemoveParameterUIArray();

        EncodeButton.IsEnabled = ParametersUI != null && NewCodeBox.Text == "";
        }
        

    /// <summary>
    /// Fires every second to count down Wait. Both timers start enabled, but their handlers are
    /// attached only on Loaded.
    /// </summary>
    private DispatcherTimer Timer1s = new DispatcherTimer
        {
        Interval = new TimeSpan(TimeSpan.TicksPerSecond),
        IsEnabled = true
        };

    /// <summary>
    /// Polls the device status every ten seconds regardless of Wait.
    /// </summary>
    private DispatcherTimer TimerStatus = new DispatcherTimer
        {
        Interval = new TimeSpan(TimeSpan.TicksPerSecond * 10),
        IsEnabled = true
        };

    public event PropertyChangedEventHandler PropertyChanged;

    public MainWindow()
        {
        InitializeComponent();

        // The window is its own binding source, which is what the "Code.Parameters[...]" paths in
        // ParameterUI rely on.
        DataContext = this;
        InjectorBox.TextFilter = SearchInjector;

        // The title shows the assembly title and the major.minor.build parts of the assembly
        // version.
        var appTitle = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;
        var appVersion = Assembly.GetExecutingAssembly().GetName().Version;
        Title = $"{appTitle} : version {appVersion.Major}.{appVersion.Minor}.{appVersion.Build}";

        // Sets the initial disabled states before any selection exists.
        UpdateControls();

        // The template part lookup and the window's HwndSource are only available once the window
        // has loaded, so this setup waits for Loaded.
        Loaded += (sender, e) =>
        {
        InjectorListBox = InjectorBox.Template.FindName("Selector", InjectorBox) as ListBox;
        ManufacturerBox.ItemsSource = Injectors.Manufacturer;
        ManufacturerBox.Focus();

        Timer1s.Tick += (_sender, _e) =>
            {
            // With WAIT=3 reported, the next ticks give 2, 1 and 0, and the status is queried on
            // the third tick. If that reply reports zero, Wait becomes null and the countdown
            // stops.
            if (Wait != null)
                {
                if (Wait > 0)
                    --Wait;

                if (Wait == 0)
                    QueryStatus();
                }
            };

        TimerStatus.Tick += (_sender, _e) => 
            {
            QueryStatus();
            };

        (PresentationSource.FromVisual(this) as HwndSource).AddHook(DeviceNotificationHandler);

        // Runs the first port scan after the device hook is in place.
        SearchPort();
        };
    }



    private void ManufacturerBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        // Clearing the text forces a new injector choice for the new manufacturer.
        InjectorBox.Text = "";
        UpdateControls();
        }

    private void ManufacturerBox_KeyDown(object sender, KeyEventArgs e)
        {
        if (e.Key == Key.Return && InjectorBox.IsEnabled)
            InjectorBox.Focus();
        }


    /// <summary>
    /// When the typed name exactly matches an entry without a factory, "Not implemented" is shown
    /// with the in-progress flag set. This keeps the alphabet filter from running on it, and
    /// CodeInfo is null for such an entry. The flag stays set until the text changes to something
    /// else.
    /// </summary>
    private void InjectorBox_TextChanged(object sender, RoutedEventArgs e)
        {
        if (InjectorBox.SelectedItem != null && InjectorBox.Text == ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Key && ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Value == null)
            {
            InjectorCodeBox_TextChangedInProgress = true;
            InjectorCodeBox.Text = "Not implemented";
            }
        else
            {
            InjectorCodeBox_TextChangedInProgress = false;
            // Clearing the code box runs the filter over empty text, which also sets Code to null.
            InjectorCodeBox.Text = "";
            }
        UpdateControls();
        }

    private void InjectorBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        // CodeInfo is null when nothing is selected or the factory is null. Resetting Code removes
        // any parameter rows from the previous injector.
        CodeInfo = InjectorBox.SelectedItem != null ? ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Value?.GetCodeInfo() : null;
        Code = null;
        }

    private void InjectorBox_KeyDown(object sender, KeyEventArgs e)
        {
        if (e.Key == Key.Return && InjectorCodeBox.IsEnabled)
            InjectorCodeBox.Focus();
        }

    /// <summary>
    /// Pages the drop-down list by ten entries and clamps at either end. With 25 items at index 20,
    /// PageDown goes to 24; from index 4, PageUp goes to 0; from no selection (-1), PageDown goes
    /// to 9. The key is marked handled so the box does not process it as well.
    /// </summary>
    private void InjectorBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        switch (e.Key)
            {
            case Key.PageUp:
                if (InjectorListBox.Items.Count > 0)
                    InjectorListBox.SelectedIndex = InjectorListBox.SelectedIndex >= 10 ? InjectorListBox.SelectedIndex - 10 : 0;

                e.Handled = true;
                break;
            case Key.PageDown:
                if (InjectorListBox.Items.Count > 0)
                    InjectorListBox.SelectedIndex = (InjectorListBox.SelectedIndex + 10) < InjectorListBox.Items.Count ? InjectorListBox.SelectedIndex + 10 : InjectorListBox.Items.Count - 1;

                e.Handled = true;
                break;
            }
        }

    private void InjectorBox_GotFocus(object sender, RoutedEventArgs e)
        {
        if (InjectorBox.Text == "")
            InjectorBox.IsDropDownOpen = true;
        }

    private void InjectorBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        if (e.ChangedButton == MouseButton.Left)
            InjectorBox.IsDropDownOpen = true;
        }

    /// <summary>
    /// The drop-down is closed whenever the window moves, resizes or loses activation.
    /// </summary>
    private void Window_LocationChanged(object sender, EventArgs e)
        {
        InjectorBox.IsDropDownOpen = false;
        }

    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        InjectorBox.IsDropDownOpen = false;
        }

    private void Window_Deactivated(object sender, EventArgs e)
        {
        InjectorBox.IsDropDownOpen = false;
        }

    /// <summary>
    /// Set while the code box text is replaced programmatically, because that assignment raises
    /// TextChanged again.
    /// </summary>
    private bool InjectorCodeBox_TextChangedInProgress = false;

    /// <summary>
    /// Keeps each character that is in CodeInfo.Alphabet as typed, or else in upper case, or else
    /// in lower case, and drops the rest. The caret moves back once for each dropped character
    /// before it. With an upper-case alphabet, "ab-c" with the caret at 4 becomes "ABC" with the
    /// caret at 3. Any edit clears Code and so removes the parameter rows.
    /// </summary>
    private void InjectorCodeBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        if (InjectorCodeBox_TextChangedInProgress)
            return;

        InjectorCodeBox_TextChangedInProgress = true;

        int p = InjectorCodeBox.CaretIndex;
        StringBuilder s = new(InjectorCodeBox.Text.Length);

        for (int k = 0; k < InjectorCodeBox.Text.Length; k++)
            {
            if (CodeInfo.Alphabet.IndexOf(InjectorCodeBox.Text[k]) >= 0)
                s.Append(InjectorCodeBox.Text[k]);
            else if (CodeInfo.Alphabet.IndexOf(char.ToUpper(InjectorCodeBox.Text[k])) >= 0)
                s.Append(char.ToUpper(InjectorCodeBox.Text[k]));
            else if (CodeInfo.Alphabet.IndexOf(char.ToLower(InjectorCodeBox.Text[k])) >= 0)
                s.Append(char.ToLower(InjectorCodeBox.Text[k]));
            else if (k < InjectorCodeBox.CaretIndex)
                p--;
            }

        InjectorCodeBox.Text = s.ToString();
        InjectorCodeBox.CaretIndex = p;
        Code = null;

        InjectorCodeBox_TextChangedInProgress = false;
        }

    /// <summary>
    /// Enter decodes when that is possible. With an empty code and no rows, it first queries the
    /// status, and only when the device answered (Count is set) does it ask the factory to decode,
    /// passing null in place of a code string.
    /// </summary>
    private void InjectorCodeBox_KeyDown(object sender, KeyEventArgs e)
        {
        if (e.Key == Key.Return)
            {
            if (DecodeButton.IsEnabled)
                DecodeButton_Click(DecodeButton, new RoutedEventArgs());
            else
                if (ParametersUI == null && InjectorCodeBox.Text == "")
                {
                QueryStatus();
                if (Count != null)
                    {
                    NewCodeBox.Text = "";
                    Code = ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Value.DecodeCode(null);
                    }
                else
                    {
                    MessageBox.Show(this, Comm.Status, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

            // Moves the focus to the first parameter's slider once rows exist.
            if (ParametersUI != null)
                ParametersUI[0].ValueSlider.Focus();
            }
        }


    /// <summary>
    /// The inner handlers report code errors and device error replies, and turn "UNKNOWN COMMAND"
    /// into a message naming the decoder's title and version. A Comm.Exception reaching the outer
    /// handler also clears the status fields through CommError. When DecodeCode throws, Code keeps
    /// its previous value. The status is re-queried in every case.
    /// </summary>
    private void DecodeButton_Click(object sender, RoutedEventArgs e)
        {
        NewCodeBox.Text = "";

        try
            {
            try
                {
                Code = ((KeyValuePair<string, Code.Factory>)InjectorBox.SelectedItem).Value.DecodeCode(InjectorCodeBox.Text);
                }
            catch (JetCode.Code.Exception ex)
                {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            catch (JetCode.Comm.ErrorMessageException ex)
                {
                string message = ex.Message;
                if (message == "UNKNOWN COMMAND")
                    message = $"NOT SUPPORTED by {JetCode.Comm.DecoderTitle} v{JetCode.Comm.DecoderVersion}";
                MessageBox.Show(this, message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

            Decoder = Comm.Status;
            }
        catch (JetCode.Comm.ErrorMessageException ex)
            {
            MessageBox.Show(this, ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        catch (JetCode.Comm.Exception ex)
            {
            CommError();
            MessageBox.Show(this, ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        QueryStatus();
        }


    private void ValueSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        NewCodeBox.Text = "";
        }

    private void ValueSlider_KeyDown(object sender, KeyEventArgs e)
        {
        if (e.Key == Key.Return && EncodeButton.IsEnabled)
            {
            EncodeButton_Click(EncodeButton, new RoutedEventArgs());

            NewCodeBox.Focus();
            NewCodeBox.SelectAll();
            }
        }

    /// <summary>
    /// One wheel notch (a delta of 120) moves the value by one SmallChange. With a value of 5, a
    /// step of 0.5 and a delta of 240, the new value is 6. The change is applied only if
    /// Parameter.In accepts it against the slider's Minimum and Maximum. Marking the event handled
    /// stops it from bubbling to parent elements.
    /// </summary>
    private void ValueSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        Slider s = sender as Slider;
        var v = s.Value + s.SmallChange * e.Delta / 120;

        if (JetCode.Code.Parameter.In(v, s.Minimum, s.Maximum, 1.0001))
            s.Value = v;

        e.Handled = true;
        }

    /// <summary>
    /// Code.ToString() can raise code and device errors, which are handled here the same way as in
    /// DecodeButton_Click. Putting the result in NewCodeBox triggers UpdateControls, which disables
    /// Encode.
    /// </summary>
    private void EncodeButton_Click(object sender, RoutedEventArgs e)
        {
        try
            {
            try
                {
                NewCodeBox.Text = Code.ToString();
                }
            catch (JetCode.Code.Exception ex)
                {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            catch (JetCode.Comm.ErrorMessageException ex)
                {
                string message = ex.Message;
                if (message == "UNKNOWN COMMAND")
                    message = $"NOT SUPPORTED by {JetCode.Comm.DecoderTitle} v{JetCode.Comm.DecoderVersion}";
                MessageBox.Show(this, message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

            Decoder = Comm.Status;
            }
        catch (JetCode.Comm.Exception ex)
            {
            CommError();
            MessageBox.Show(this, ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        QueryStatus();
        }


    private void NewCodeBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        UpdateControls();
        }

    private void NewCodeBox_KeyDown(object sender, KeyEventArgs e)
        {
        if (e.Key == Key.Return && ParametersUI != null)
            ParametersUI[0].ValueSlider.Focus();
        }


    /// <summary>
    /// Sends "?STATUS;" and ignores any reply whose first field value is not "STATUS". COUNT keeps
    /// the part before '/', so "12/50" gives 12. A WAIT of 0 becomes null. Fields with other names
    /// are skipped. Any exception, including a parse failure, ends in CommError.
    /// </summary>
    private void QueryStatus()
        {
        try
            {
            Exchange("?STATUS;", (fields) => 
                {
                if (fields[0].Value != "STATUS") return;

                for (int k = 1; k < fields.Length; k++)
                    switch (fields[k].Name)
                        {
                        case "COUNT":
                            Count = uint.Parse(fields[k].Value.Split('/')[0]);
                            continue;
                        case "AVAILABLE":
                            Available = uint.Parse(fields[k].Value);
                            continue;
                        case "WAIT":
                            Wait = uint.Parse(fields[k].Value);
                            if (Wait == 0)
                                Wait = null;
                            continue;
                        }

                Finish();
                });

            Decoder = Comm.Status;
            }
        catch
            {
            CommError();
            }
        }

    /// <summary>
    /// Shows the current Comm.Status and marks the counters as unknown.
    /// </summary>
    private void CommError()
        {
        Decoder = Comm.Status;
        Count = null;
        Available = null;
        Wait = null;
        }

    
    /// <summary>
    /// Reacts to WM_DEVICECHANGE and always leaves handled false so WPF processing continues. A
    /// node change rescans the ports after 500 ms, and the rescan goes back to the UI thread
    /// through Dispatcher.Invoke. For arrival and removal, the header is read first so the
    /// port-specific structure is only read for port devices.
    /// </summary>
    private IntPtr DeviceNotificationHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
        handled = false;

        if (msg == (int)WinAPI.WM.DEVICECHANGE)
            switch ((User32API.DBT)(int)wparam)
                {
                case User32API.DBT.DEVNODES_CHANGED:
                    Task.Run(async () =>
                        {
                        await Task.Delay(TimeSpan.FromMilliseconds(500));
                        Dispatcher.Invoke(() => SearchPort());
                        });
                    break;
                case User32API.DBT.DEVICEARRIVAL:
                    {
                    var h = (User32API.DevBroadcastHdr)Marshal.PtrToStructure(lparam, typeof(User32API.DevBroadcastHdr));
                    if (h.DeviceType != (uint)User32API.DBT_DEVTYP.PORT)
                        break;

                    var v = (User32API.DevBroadcastPort)Marshal.PtrToStructure(lparam, typeof(User32API.DevBroadcastPort));
                    // An arriving port is adopted only if no port is in use and its bus
                    // description is "JetCode".
                    if (Comm.PortName != null)
                        break;
                    foreach (var p in SetupAPI.GetPorts())
                        if (v.Name == p.Name && p.BusDescription == "JetCode")
                            {
                            Comm.PortName = v.Name;
                            QueryStatus();
                            }
                    break;
                    }
                case User32API.DBT.DEVICEREMOVECOMPLETE:
                    {
                    var h = (User32API.DevBroadcastHdr)Marshal.PtrToStructure(lparam, typeof(User32API.DevBroadcastHdr));
                    if (h.DeviceType != (uint)User32API.DBT_DEVTYP.PORT)
                        break;

                    var v = (User32API.DevBroadcastPort)Marshal.PtrToStructure(lparam, typeof(User32API.DevBroadcastPort));
                    // Only the removal of the port in use matters; it is cleared and the other
                    // ports are searched.
                    if (v.Name == Comm.PortName)
                        {
                        Comm.PortName = null;
                        SearchPort();
                        }
                    break;
                    }
                }
                

        return IntPtr.Zero;
        }
        
    /// <summary>
    /// Keeps a port that is already chosen. Otherwise it takes the first port whose bus description
    /// is "JetCode". QueryStatus runs whether or not one is found, so Decoder is refreshed from
    /// Comm.Status.
    /// </summary>
    private void SearchPort()
        {
        if (Comm.PortName != null)
            return;

        foreach (var p in SetupAPI.GetPorts())
            if (p.BusDescription == "JetCode")
                {
                Comm.PortName = p.Name;
                QueryStatus();
                return;
                }

        Comm.PortName = null;
        QueryStatus();
        }



    /// <summary>
    /// Picks red when parameter n (an index into Parameters, not a row) is out of range and black
    /// otherwise. It is only used for one-way Foreground bindings, so ConvertBack is unsupported.
    /// </summary>
    public class LimitColorConverter : IValueConverter
        {
        MainWindow w;
        int n;

        public LimitColorConverter(MainWindow w, int n)
            {
            this.w = w;
            this.n = n;
            }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            if (!w.Code.Parameters[n].In())
                return Brushes.Red;
            return Brushes.Black;
            }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            throw new NotSupportedException();
            }
        }

    /// <summary>
    /// Filters injector names. The search matches if it appears in the value from any start
    /// position, ignoring spaces and case; hyphens in the value are skipped, and '#' on either side
    /// matches any digit on the other. Searching "ab#" against "AB-3 X" walks A, B, skips '-',
    /// matches '#' with '3', and returns true. An empty search matches any non-empty value.
    /// </summary>
    public bool SearchInjector(string search, string value)
        {
        string s = search.Replace(" ", string.Empty).ToUpper();
        string v = value.Replace(" ", string.Empty).ToUpper();
        
        for (int i = 0; i < v.Length; i++)
            {
            int k = i;
            int j = 0;

            while (k < v.Length && j < s.Length)
                {
                if (s[j] == v[k])
                    {
                    j++;
                    k++;
                    }
                else if (v[k] == '-')
                    k++;
                else if (s[j] == '#' && v[k] >= '0' && v[k] <= '9')
                    {
                    j++;
                    k++;
                    }
                else if (v[k] == '#' && s[j] >= '0' && s[j] <= '9')
                    {
                    j++;
                    k++;
                    }
                else
                    break;
                }

            if (j == s.Length)
                return true;
            // When the value ran out before the search did, a later start position, which leaves
            // even less of the value, cannot match either.
            if (k == v.Length)
                return false;
            }

        return false;
        }
    }
    }
