/*
 * Tests of the grid's jobs, through the control as a host uses it: the control on a shown Form,
 * its public members, and the events of its grid as a user raises them. Every message box and
 * keyboard that a test opens is closed by the test itself.
 */
using SampleController;
using SOM2ViewerLib;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOM2ViewerLib.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own form, control
    /// and Controller whose values are the defaults in SampleController. Dispose then disposes the
    /// form, and the control with it.
    /// </summary>
    public class ObjectPropertyGridTests : IDisposable
    {
        Form form = new Form();
        ObjectPropertyGrid propertyGrid = new ObjectPropertyGrid() { Dock = DockStyle.Fill };
        DataGridView grid;
        Controller controller = new Controller();

        public ObjectPropertyGridTests()
        {
            form.Controls.Add(propertyGrid);
            // The form is shown before any test runs. A control's Visible reads true only while
            // its form is displayed, so the enum list check in the enum test depends on this call.
            form.Show();
            // The control's inner DataGridView. Column 0 of each row holds the property name and
            // column 1 holds its value, and the helpers below read both.
            grid = Find<DataGridView>("grid");
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// A control of the grid by its designer name.
        /// </summary>
        T Find<T>(string name) where T : Control
        {
            // Searches all nested children. Indexing [0] throws when no control has that name.
            return (T)propertyGrid.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Raises a protected On... event method, as a user's action on the control does.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            // Looks the method up by the runtime type of e. OnCellDoubleClick needs a
            // DataGridViewCellEventArgs, and a mismatch makes GetMethod return null. Invoking the
            // method raises the event, so the control's own handlers run.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        int Row(string name)
        {
            // Single throws unless exactly one row carries the name, so every name a test uses
            // must be unique among the shown rows.
            return grid.Rows.Cast<DataGridViewRow>().Single(row => (string)row.Cells[0].Value == name).Index;
        }

        object Value(string name)
        {
            return grid.Rows[Row(name)].Cells[1].Value;
        }

        string[] Names()
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value).ToArray();
        }

        void DoubleClick(string name)
        {
            // Column 1 is passed, so the double-click lands on the value cell of the named row.
            Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, Row(name)));
        }

        /// <summary>
        /// Puts text into a row's value cell and raises the end of the edit. Mono's grid would
        /// parse the text to the type of the shown value and stop at DataError before the end.
        /// </summary>
        void Edit(string name, string text)
        {
            int row = Row(name);
            // The cell gets the raw string, and any conversion to the property's type is left to
            // the control's end-of-edit handling.
            grid.Rows[row].Cells[1].Value = text;
            Raise(grid, "OnCellEndEdit", new DataGridViewCellEventArgs(1, row));
        }

        /// <summary>
        /// Runs action, and hands the dialog that it opens to handle, which must close it.
        /// </summary>
        static void WithDialog(Action action, Action<Form> handle)
        {
            // Takes a snapshot of the forms already visible, so the tick below picks up only the
            // dialog that action opens.
            Form[] before = Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToArray();
            // This WinForms timer ticks through the message loop. A modal dialog opened by action
            // pumps that loop, so the ticks still run while action is blocked inside ShowDialog.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && !before.Contains(x));
                if (dialog == null) return;
                // The timer stops before handle runs, so handle is called once even if it closes
                // the dialog slowly. When action opens no dialog, handle never runs and action
                // simply returns.
                timer.Stop();
                handle(dialog);
            };
            timer.Start();
            action();
            timer.Dispose();
        }

        /// <summary>
        /// Runs action and returns the text of the message box that it shows, closing the box.
        /// </summary>
        static string MessageOf(Action action)
        {
            string message = null;
            WithDialog(action, box =>
            {
                // Reads the box's text from its non-public msgbox_text field, since the dialog is
                // reached only as a Form.
                message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                // Closing the box ends its modal loop, which lets action return.
                box.Close();
            });
            // Stays null when no message box appeared. The enum test relies on that to assert that
            // no box is shown.
            return message;
        }

        /// <summary>
        /// Double-clicks a row with TouchScreen on, presses the given keys of the keyboard that
        /// opens, and returns the keyboard's text and key captions as it opened.
        /// </summary>
        Tuple<string, string[]> Touch(string name, params string[] keys)
        {
            // With TouchScreen on, a double-click opens the popup keyboard instead of editing in
            // the cell.
            propertyGrid.TouchScreen = true;
            Tuple<string, string[]> opened = null;
            WithDialog(() => DoubleClick(name), keyboard =>
            {
                // The keys sit in the keyboard's panel, one level below the form, which is why
                // only one level of child controls is flattened.
                Button[] buttons = keyboard.Controls.Cast<Control>().SelectMany(x => x.Controls.OfType<Button>()).ToArray();
                // Recorded before any key is pressed, so Item1 is the value the keyboard opened
                // with.
                opened = Tuple.Create(keyboard.Text, buttons.Select(x => x.Text).ToArray());
                // The last key given should be OK or Cancel. Those buttons carry a DialogResult
                // that closes the modal keyboard; without one, ShowDialog never returns and the
                // test hangs.
                foreach (string key in keys) buttons.Single(x => x.Text == key).PerformClick();
            });
            return opened;
        }

        void Show(object shown)
        {
            propertyGrid.SelectedObject = shown;
            // The row assertions in the tests read the grid right after this pair of calls.
            propertyGrid.Refresh();
        }

        [Fact]
        public void ShowsOneRowPerBrowsableProperty()
        {
            int updateRequests = 0;
            propertyGrid.OnUpdateRequest = () => updateRequests++;
            Show(controller);
            // ServicePassword is missing because it is marked Browsable(false). Controller's own
            // properties come first, then the three settings inherited from
            // class_ControllerCommunication. OnError and Connected() are not properties, so they
            // get no row.
            Assert.Equal(new[] { "Running", "Counter", "Name", "CycleTime", "Mode", "Drive", "Table", "IPAddress", "UnitID", "MaximumFrameLength" }, Names());
            Assert.Equal(7, Value("Counter"));
            Assert.Equal("Line 1", Value("Name"));
            Assert.Equal("SampleController.Controller", Find<Label>("Lbl_ObjectType").Text);
            // Showing an object asks the host for exactly one update.
            Assert.Equal(1, updateRequests);
        }

        [Fact]
        public void EditedCellIsConvertedToThePropertyType()
        {
            int changes = 0;
            propertyGrid.OnDataChanged = () => changes++;
            Show(controller);
            // "42" becomes the int 42, and "01:30:00" becomes a TimeSpan of 1 h 30 min. Each
            // successful write raises OnDataChanged once, which gives 2.
            Edit("Counter", "42");
            Edit("CycleTime", "01:30:00");
            Assert.Equal(42, controller.Counter);
            Assert.Equal(new TimeSpan(1, 30, 0), controller.CycleTime);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void TextThatCannotConvertIsNotWritten()
        {
            int changes = 0;
            propertyGrid.OnDataChanged = () => changes++;
            Show(controller);
            // "abc" cannot become an int. The control shows this message, Counter keeps its
            // default of 7, and no change is reported.
            Assert.Equal("Could not write 'abc' to Counter", MessageOf(() => Edit("Counter", "abc")));
            Assert.Equal(7, controller.Counter);
            Assert.Equal(0, changes);
        }

        [Fact]
        public void DoubleClickFlipsABoolean()
        {
            // Row -1 is the header row, so this call must leave Running at its default of false.
            Show(controller);
            // A header double-click, which .NET raises with row -1; Mono's grid throws before it
            // raises one, so the control's handler is called directly.
            propertyGrid.GetType().GetMethod("grid_CellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(propertyGrid, new object[] { grid, new DataGridViewCellEventArgs(1, -1) });
            Assert.False(controller.Running);
            DoubleClick("Running");
            Assert.True(controller.Running);
        }

        [Fact]
        public void DoubleClickOnAnEnumOpensTheListAndAClickWritesTheItem()
        {
            Show(controller);
            ListBox list = Find<ListBox>("lst_Enum");
            DoubleClick("Mode");
            Assert.True(list.Visible);
            // The list opens with the property's current value selected.
            Assert.Equal(SOMM_Mode.Manual, list.SelectedItem);
            list.SelectedItem = SOMM_Mode.Automatic;
            Raise(list, "OnClick", EventArgs.Empty);
            Assert.Equal(SOMM_Mode.Automatic, controller.Mode);
            // After the choice the list hides and the grid is enabled again.
            Assert.False(list.Visible);
            Assert.True(grid.Enabled);
            IndexedModes modes = new IndexedModes();
            Show(modes);
            // IndexedModes lacks SOMM_IArray, so it gets the single row "[1]". That row writes
            // through its indexer to Modes[1].
            DoubleClick("[1]");
            list.SelectedItem = SOMM_Mode.Off;
            Assert.Null(MessageOf(() => Raise(list, "OnClick", EventArgs.Empty)));
            Assert.Equal(SOMM_Mode.Off, modes.Modes[1]);
        }

        /// <summary>
        /// An enum indexer without the SOMM_IArray interface.
        /// </summary>
        public class IndexedModes
        {
            /// <summary>
            /// Two entries, so that index 1, the one row the grid shows, is in range.
            /// </summary>
            public SOMM_Mode[] Modes = { SOMM_Mode.Manual, SOMM_Mode.Manual };
            public SOMM_Mode this[int index]
            {
                get { return Modes[index]; }
                set { Modes[index] = value; }
            }
        }

        [Fact]
        public void DoubleClickOnANestedObjectOpensItAndBackAndHomeReturn()
        {
            Show(controller);
            DoubleClick("Drive");
            Assert.Equal(new[] { "Speed", "Enabled" }, Names());
            Assert.Equal("Drive", Find<Label>("Lbl_Object").Text);
            Raise(Find<Button>("Cmd_Back"), "OnClick", EventArgs.Empty);
            // Back returns to the parent, whose rows include Drive again.
            Assert.Contains("Drive", Names());
            DoubleClick("Drive");
            Raise(Find<Button>("Cmd_Home"), "OnClick", EventArgs.Empty);
            Assert.Contains("Drive", Names());
            // At the root, Lbl_Object is empty.
            Assert.Equal("", Find<Label>("Lbl_Object").Text);
        }

        [Fact]
        public void IndexedObjectGetsARowPerIndexAndWritesThroughIt()
        {
            Show(controller.Table);
            // The five SOMM_IArray properties come first. Then there is one row per index from Min
            // to Max in each dimension, the last index changing fastest: 2 × 3 = 6 rows, from
            // [1,1] to [2,3].
            Assert.Equal(new[] { "Dimensions", "Size", "Min", "Max", "Count", "[1,1]", "[1,2]", "[1,3]", "[2,1]", "[2,2]", "[2,3]" }, Names());
            // [2,3] reads values[1,2], which is 23, because Table's indexer is one-based.
            Assert.Equal(23, Value("[2,3]"));
            Edit("[1,2]", "99");
            Assert.Equal(99, controller.Table[1, 2]);
            Show(new ZeroBased());
            // With Min 0 and Max 1 the rows are [0] and [1]. Count (2) is not used as the upper
            // bound, or a row [2] would appear.
            Assert.Equal(new[] { "Dimensions", "Size", "Min", "Max", "Count", "[0]", "[1]" }, Names());
        }

        /// <summary>
        /// A zero-based indexed object with indexes [0] and [1], so its Count differs from Max.
        /// </summary>
        public class ZeroBased : SOMM_IArray
        {
            public int Dimensions { get { return 1; } }
            public int Size { get { return 2; } }
            public int[] Min { get { return new int[] { 0 }; } }
            public int[] Max { get { return new int[] { 1 }; } }
            public int[] Count { get { return new int[] { 2 }; } }
            public int this[int index]
            {
                get { return index; }
            }
        }

        /// <summary>
        /// An indexer without the SOMM_IArray interface.
        /// </summary>
        public class Indexed
        {
            public string this[int index]
            {
                // Returns a value built from the index, so the value check can show which index
                // the grid used.
                get { return "item " + index; }
            }
        }

        [Fact]
        public void IndexerWithoutTheArrayInterfaceGetsRowOne()
        {
            Show(new Indexed());
            // With no bounds to read, the grid shows index 1 only.
            Assert.Equal(new[] { "[1]" }, Names());
            Assert.Equal("item 1", Value("[1]"));
        }

        [Fact]
        public void TouchKeyboardOpensNumericWithTheValueAndOkWrites()
        {
            Show(controller);
            // Opens showing "7". "<-" deletes it, then "4" and "2" give "42", and OK writes 42.
            var opened = Touch("Counter", "<-", "4", "2", "OK");
            Assert.Equal("7", opened.Item1);
            // ":" is a key of the numeric layout and "Q" is not, so these two checks tell the
            // layouts apart.
            Assert.Contains(":", opened.Item2);
            Assert.DoesNotContain("Q", opened.Item2);
            Assert.Equal(42, controller.Counter);
        }

        [Fact]
        public void TouchKeyboardCancelLeavesTheValue()
        {
            Show(controller);
            // The typed "1" makes the text "71", but Cancel discards it.
            Touch("Counter", "1", "Cancel");
            Assert.Equal(7, controller.Counter);
        }

        [Fact]
        public void TouchKeyboardOpensAlphabeticalForTextAndOpensOnIndexedRows()
        {
            Show(controller);
            var opened = Touch("Name", "Cancel");
            Assert.Equal("Line 1", opened.Item1);
            Assert.Contains("Q", opened.Item2);
            Show(controller.Table);
            // The indexed cell opens with "12", and typing "5" appends, giving 125.
            Assert.Equal("12", Touch("[1,2]", "5", "OK").Item1);
            Assert.Equal(125, controller.Table[1, 2]);
        }

        /// <summary>
        /// Points the control at the built sample controller library and connects.
        /// </summary>
        bool ConnectLibrary(string address)
        {
            // The path of the SampleController library already loaded by the tests, used as the
            // library the control loads.
            propertyGrid.dllFile = typeof(Controller).Assembly.Location;
            propertyGrid.IPAddress = address;
            return propertyGrid.Connect();
        }

        [Fact]
        public void ConnectCreatesTheRootFromTheLibrary()
        {
            propertyGrid.MaximumFrameLength = 6000;
            Assert.True(ConnectLibrary("127.0.0.1"));
            Assert.True(propertyGrid.Connected);
            Assert.Equal("127.0.0.1", Value("IPAddress"));
            Assert.Equal((byte)255, Value("UnitID"));
            // Reads the link settings through the root's rows after Connect. The 6000 set on the
            // control earlier is not the value this row shows.
            Assert.Equal(120, Value("MaximumFrameLength"));
        }

        [Fact]
        public void UpdateRereadsValues()
        {
            ConnectLibrary("127.0.0.1");
            ((dynamic)grid.Tag).Counter = 99;
            // A loopback address makes the exchange succeed, and Update rereads Counter into its
            // row.
            Assert.True(propertyGrid.Update());
            Assert.Equal(99, Value("Counter"));
        }

        [Fact]
        public void UpdateShowsTheErrorOfAnUnansweredAddress()
        {
            // A non-loopback address makes each Update raise OnError with this address in the
            // text.
            ConnectLibrary("192.0.2.1");
            propertyGrid.Update();
            propertyGrid.Update();
            Label label = Find<Label>("Lbl_ModbusMsgEvent");
            Assert.True(label.Visible);
            Assert.Equal("No answer from controller at 192.0.2.1", label.Text);
        }

        [Fact]
        public void DisconnectClearsTheRows()
        {
            ConnectLibrary("127.0.0.1");
            propertyGrid.Disconnect();
            // Disconnect leaves the grid with no rows.
            Assert.Equal(0, grid.RowCount);
            Assert.False(propertyGrid.Connected);
        }

        [Fact]
        public void ConnectWithoutAUsableLibraryFails()
        {
            bool connected = true;
            // With neither an object nor a library assigned, Connect shows this message and
            // returns false.
            Assert.Equal("No object or library file assigned!", MessageOf(() => connected = propertyGrid.Connect()));
            Assert.False(connected);
            propertyGrid.dllFile = "/nowhere/Missing.dll";
            // A library path that does not exist is named in the message, and Connect again
            // returns false.
            Assert.Equal("'/nowhere/Missing.dll' file does not exist!", MessageOf(() => connected = propertyGrid.Connect()));
            Assert.False(connected);
        }
    }
}
