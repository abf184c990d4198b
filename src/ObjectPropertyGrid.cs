/*
 * Shows the public properties of one object as name/value rows in an editable DataGridView. The
 * object is either handed in through SelectedObject or created from the first exported type of a
 * library loaded from dllFile. Connect configures and connects that object and shows its root.
 * After that, each Update call from the host pulls fresh data through the object and rereads every
 * row's value. Double-clicking a row toggles a boolean, starts editing, opens an enum list or a
 * touch keyboard, or drills into a nested object. LastObject, the LastName path text and the
 * lstPreviousObjects back stack hold what is shown between these calls.
 */
using ControllerComm;
using Keyboard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace SOM2ViewerLib
{
    public partial class ObjectPropertyGrid : UserControl
    {
        /// <summary>
        /// Used with BeginInvoke so UpdateUI can re-run itself on the control's thread when it is
        /// called from another thread.
        /// </summary>
        private delegate void UpdateUIDelegate();

        /// <summary>
        /// Host callbacks: OnUpdateRequest fires at the start of every grid rebuild, and
        /// OnDataChanged fires after a value is written or a row is double-clicked.
        /// </summary>
        public delegate void delegateOnUpdateRequest();
        public delegate void delegateOnDataChanged();

        public delegateOnUpdateRequest OnUpdateRequest;
        public delegateOnDataChanged OnDataChanged;

        /// <summary>
        /// Forwards colour settings to the control and its grid so a host can style both through
        /// one object.
        /// </summary>
        public class ObjectPropertyGridColors
        {
            ObjectPropertyGrid parent;
            public ObjectPropertyGridColors(ObjectPropertyGrid owner)
            {
                parent = owner;
            }
            public Color ForeColor
            {
                get
                {
                    return parent.ForeColor;
                }
                set
                {
                    parent.ForeColor = value;
                }
            }
            public Color BackColor
            {
                get
                {
                    return parent.BackColor;
                }
                set
                {
                    parent.BackColor = value;
                }
            }

            public Color gridForeColor
            {
                get
                {
                    return parent.grid.ForeColor;
                }
                set
                {
                    // The cell style is set as well, because cells take their colours from
                    // DefaultCellStyle and not from the grid's own ForeColor.
                    parent.grid.ForeColor = value;
                    parent.grid.DefaultCellStyle.ForeColor = value;
                }
            }
            public Color gridBackColor
            {
                get
                {
                    return parent.grid.BackColor;
                }
                set
                {
                    // As with the fore colour, DefaultCellStyle is set so the cells follow, not
                    // only the empty area behind the rows.
                    parent.grid.BackColor = value;
                    parent.grid.DefaultCellStyle.BackColor = value;
                }
            }
        }
        /// <summary>
        /// Zero means Connect leaves the object's frame length alone; the constructor starts it at
        /// 120.
        /// </summary>
        private int _maximumFrameLength = 0;
        private object _selectedObject = null;

        public string dllFile
        {
            get; set;
        }

        public string IPAddress
        {
            get; set;
        }
        /// <summary>
        /// A negative value means Connect leaves the object's unit id alone; the constructor starts
        /// it at 255.
        /// </summary>
        private int _unitID = -1;
        public int UnitID
        {
            get
            {
                return _unitID;
            }
            set
            {
                _unitID = value;
            }
        }

        public int MaximumFrameLength
        {
            get
            {
                return _maximumFrameLength;
            }
            set
            {
                _maximumFrameLength = value;
            }
        }

        public object SelectedObject
        {
            get
            {
                return _selectedObject;
            }
            // The object is also made the current and last shown object, so Update and Refresh can
            // read it even before Connect is called.
            set
            {
                _selectedObject = value;
                classObject = _selectedObject;
                LastObject = _selectedObject;
            }
        }
        dynamic DLL = null;
        /// <summary>
        /// Declared dynamic, so members such as IPAddress, UnitID, Connect, Update and OnError are
        /// resolved at run time; a missing member throws a RuntimeBinderException there.
        /// </summary>
        dynamic classObject = null;
        Type classObjectType = null;
        /// <summary>
        /// The object whose properties the grid rows currently show; every read and write of a row
        /// value goes through it.
        /// </summary>
        dynamic LastObject = null;
        Type IArrayType = null;
        public bool Connected
        {
            // False when no object is set; otherwise the object's own Connected() result is
            // returned.
            get
            {
                if (classObject == null) return false;
                return classObject.Connected();
            }
        }

        /// <summary>
        /// Created once in the constructor and reused for every touch edit; its close event is
        /// wired there to OnPopupKeyboardClosed.
        /// </summary>
        PopupKeyboard keyboard = null;

        public ObjectPropertyGridColors Colors
        {
            get; private set;
        }
        /// <summary>
        /// When true, double-clicking a non-boolean value opens the popup keyboard instead of
        /// editing inside the cell.
        /// </summary>
        public bool TouchScreen
        {
            get; set;
        }
        public bool ShowTitle
        {
            get
            {
                return panel_Labels.Visible;
            }
            set
            {
                panel_Labels.Visible = value;
            }
        }
        /// <summary>
        /// Sets defaults of unit 255 and frame length 120, so Connect pushes both to the object
        /// unless the host changes them first.
        /// </summary>
        public ObjectPropertyGrid() : base()
        {
            InitializeComponent();
            Colors = new ObjectPropertyGridColors(this);
            UnitID = 255;
            MaximumFrameLength = 120;
            keyboard = new PopupKeyboard();
            keyboard.KeyBoardClosed += OnPopupKeyboardClosed;
        }

        /// <summary>
        /// Returns false, after a message box where the failure has a message, when there is no
        /// object and no usable library. Otherwise it configures, connects and shows the root
        /// object.
        /// </summary>
        public bool Connect()
        {
            if (SelectedObject != null)
            {
                classObject = SelectedObject;
            }
            else
            {

                if (string.IsNullOrEmpty(dllFile))
                {
                    MessageBox.Show("No object or library file assigned!");
                    return false;
                }
                if (!System.IO.File.Exists(dllFile))
                {
                    MessageBox.Show("'" + dllFile + "' file does not exist!");
                    return false;
                }
                // Exported types whose full name contains ".SOMM_" are skipped, and the first
                // remaining one is created with its parameterless constructor.
                Assembly assembly = Assembly.LoadFile(dllFile);
                Type[] exportedTypes = assembly.GetExportedTypes();
                IEnumerable<Type> classTypes = exportedTypes.Where(x => !x.FullName.Contains(".SOMM_"));
                if (classTypes.Count() == 0) return false;
                classObjectType = classTypes.First();
                try
                {
                    LastName = classObjectType.Name;
                    classObject = Activator.CreateInstance(classObjectType);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
                // IArrayType is set only when exactly one exported type name starts with "IArray";
                // with none or several it stays as it was.
                IEnumerable<Type> arrayTypes = exportedTypes.Where(x => x.Name.StartsWith("IArray"));
                if (arrayTypes.Count() == 1) IArrayType = arrayTypes.First();
            }
            // Each setting is pushed only when it has been given: a non-empty address, a unit id
            // of 0 or more, and a frame length above 0.
            if (!string.IsNullOrEmpty(IPAddress)) classObject.IPAddress = IPAddress;
            if (_unitID >= 0) classObject.UnitID = (byte) Math.Min(_unitID, 255);
            if (_maximumFrameLength > 0) classObject.MaximumFrameLength = _maximumFrameLength;

            // Values outside the allowed ranges are reset: unit ids outside 0..255 become 255, and
            // frame lengths outside 1..5000 become 120.
            if (classObject.UnitID < 0 || classObject.UnitID > 255)
                classObject.UnitID = 255;
            if (classObject.MaximumFrameLength < 1 || classObject.MaximumFrameLength > 5000)
                classObject.MaximumFrameLength = 120;
            classObject.Connect();

            // The handler only stores the message and restarts its display timer; the label is
            // changed later by UpdateUI, called from Update.
            classObject.OnError -= new class_ControllerCommunication.OnErrorEventHandler(UpdateErrorMsg);
            classObject.OnError += new class_ControllerCommunication.OnErrorEventHandler(UpdateErrorMsg);

            // This lets Update call the object's own Update before rereading values.
            // Cmd_Home_Click then shows the root object with an empty path.
            gridUpdatesComm = true;
            Cmd_Home_Click(null, null);
            return true;
        }
        string LastUpdateErrorMsg = "";
        private void UpdateErrorMsg(string msg)
        {
            LastUpdateErrorMsg = msg;
            // Zero tells UpdateUI to start a fresh five-second display window for this message.
            tShowEvent = 0;
        }
        /// <summary>
        /// Clears the rows, ignoring any exception, and stops communication updates before
        /// disconnecting an object if one is present.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                grid.Rows.Clear();
            }
            catch(Exception)
            {

            }
            gridUpdatesComm = false;
            if (classObject == null) return;
            classObject.Disconnect();
        }

        /// <summary>
        /// Set only by Connect and cleared by Disconnect; while false, Update just rereads the
        /// shown values.
        /// </summary>
        bool gridUpdatesComm = false;
        /// <summary>
        /// Zero means no deadline is running; otherwise it holds the Environment.TickCount value
        /// after which the error label is hidden.
        /// </summary>
        int tShowEvent = 0;
        /// <summary>
        /// Meant to be called repeatedly by the host. It returns false when there is no object, or
        /// when communication updates are on and the object reports it is not connected.
        /// </summary>
        public bool Update()
        {
            if (!string.IsNullOrEmpty(LastUpdateErrorMsg)) UpdateUI();
            if (classObject == null) return false;
            if (gridUpdatesComm)
            {
                if (classObject.Connected() == false) return false;
                classObject.Update();
            }
            RefreshPropertyGrid(grid);
            return true;
        }
        /// <summary>
        /// Rebuilds all rows for the object currently shown, so new or hidden properties show up,
        /// then repaints.
        /// </summary>
        public void Refresh()
        {
            fillPropertyGrid(grid, LastObject);
            base.Refresh();
        }
        /// <summary>
        /// Rebuilds the grid for the object currently shown with an empty path label.
        /// </summary>
        public void Home()
        {
            LastName = "";
            Refresh();
        }
        /// <summary>
        /// Needs repeated calls: the first call shows the message and sets a deadline 5000 ms
        /// ahead, and a later call after that deadline hides the label and clears the message.
        /// </summary>
        private void UpdateUI()
        {
            if (this.InvokeRequired) {
                this.BeginInvoke(new UpdateUIDelegate(UpdateUI));
            } else {
                if (!string.IsNullOrEmpty(LastUpdateErrorMsg))
                {
                    Lbl_ModbusMsgEvent.Visible = true;
                    Lbl_ModbusMsgEvent.Text = LastUpdateErrorMsg;
                    if (tShowEvent == 0) tShowEvent = Environment.TickCount + 5000;
                    else if(tShowEvent < Environment.TickCount)
                    {
                        LastUpdateErrorMsg = "";
                        Lbl_ModbusMsgEvent.Visible = false;
                        tShowEvent = 0;
                    }
                }
            }
        }

        private void Cmd_Home_Click(object sender, EventArgs e)
        {
            LastName = "";
            this.fillPropertyGrid(grid, classObject);
        }

        /// <summary>
        /// Back stack: each drill-down pushes the path and object being left, and Cmd_Back_Click
        /// pops them.
        /// </summary>
        List<clsObjectData> lstPreviousObjects = new List<clsObjectData>();
        /// <summary>
        /// Re-entry guard shared by fillPropertyGrid and RefreshPropertyGrid, so neither runs while
        /// the other is changing rows.
        /// </summary>
        bool UpdatingGrid = false;

        /// <summary>
        /// Dotted path of the shown object, e.g. "Drive.Speed" or "Axis[2]", shown in Lbl_Object.
        /// </summary>
        string LastName = "";
        private class clsObjectData
        {
            public string Name;
            public object Object;
        }

        /// <summary>
        /// Restores the path and object from the top of the back stack, then drops that entry. The
        /// button is visible only while the stack has entries.
        /// </summary>
        private void Cmd_Back_Click(object sender, EventArgs e)
        {
            LastName = lstPreviousObjects.Last().Name;
            fillPropertyGrid(grid, lstPreviousObjects.Last().Object);
            lstPreviousObjects.RemoveAt(lstPreviousObjects.Count - 1);
            Cmd_Back.Visible = lstPreviousObjects.Count > 0;
        }

        private void Cmd_Refresh_Click(object sender, EventArgs e)
        {
            this.fillPropertyGrid(grid, LastObject);
        }
        /// <summary>
        /// Rebuilds the rows for gridObject. It does nothing for a null object or while another
        /// rebuild is running. Each row keeps its property, and any index values, in Cells[1].Tag
        /// for later reads and writes.
        /// </summary>
        private void fillPropertyGrid(DataGridView grid, object gridObject)
        {
            if (UpdatingGrid) return;
            if (gridObject == null) return;
            UpdatingGrid = true;
            // Raised before any property is read, so the host can bring the object's data up to
            // date first.
            OnUpdateRequest?.Invoke();
            grid.Rows.Clear();
            PropertyInfo[] properties = gridObject.GetType().GetProperties();
            grid.Tag = gridObject;
            foreach(var currentItem in properties)
            {
                // Properties marked [Browsable(false)] get no row.
                var attributes = currentItem.GetCustomAttributes(typeof(BrowsableAttribute), false);
                if (attributes.Any())
                {
                    BrowsableAttribute browsable = (BrowsableAttribute)attributes.First();
                    if (browsable != null)
                        if (!browsable.Browsable) continue;
                }
                // For an indexed property the ToString text has a bracket after the name, e.g.
                // "Int32 Item [Int32]"; such properties get one row per index instead of one plain
                // row.
                string strItem = currentItem.ToString();
                int iObjectName = strItem.IndexOf(currentItem.Name);
                int iObjectIndex = -1;
                if(iObjectName >= 0) iObjectIndex = strItem.IndexOf("[", iObjectName);
                if (iObjectIndex < 0)
                {
                    // A plain property gets one row. Its value is filled later by
                    // RefreshPropertyGrid from the stored PropertyInfo.
                    int iRow = grid.Rows.Add();
                    grid.Rows[iRow].Cells[0].Value = currentItem.Name;
                    try
                    {
                        grid.Rows[iRow].Cells[1].Tag = new itemObject() { Item= currentItem };
                    }catch (Exception)
                    {

                    }
                }
                else
                {
                    int nDimensions = 1;
                    int nSize = 1;
                    int[] nMin = null;
                    int[] nMax = null;
                    int[] nCurrent = null;

                    // Looks for an interface whose full name contains ".SOMM_IArray"; only then
                    // are the index bounds read from the object's Dimensions, Size, Min and Max
                    // properties. An object that lacks one of them, or Count, gets no rows for the indexer.
                    Type iarray = null;
                    foreach(var iface in gridObject.GetType().GetInterfaces())
                    {
                        if(iface.FullName.Contains(".SOMM_IArray"))
                        {
                            iarray = iface;
                            break;
                        }
                    }

                    bool arrayOk = false;
                    if(iarray != null)
                    {
                        PropertyInfo pinfo = gridObject.GetType().GetProperty("Dimensions");
                        if (pinfo == null) continue;
                        nDimensions = (int)pinfo.GetValue(gridObject);
                        pinfo = gridObject.GetType().GetProperty("Size");
                        if (pinfo == null) continue;
                        nSize = (int)pinfo.GetValue(gridObject);
                        pinfo = gridObject.GetType().GetProperty("Min");
                        if (pinfo == null) continue;
                        nMin = (int[])pinfo.GetValue(gridObject);
                        pinfo = gridObject.GetType().GetProperty("Max");
                        if (pinfo == null) continue;
                        nMax = (int[])pinfo.GetValue(gridObject);
                        pinfo = gridObject.GetType().GetProperty("Count");
                        if (pinfo == null) continue;
                        nCurrent = pinfo.GetValue(gridObject) as int[];
                        arrayOk = true;
                    }

                    // Without such an interface the indexer is treated as one-dimensional and
                    // visited only at index 1.
                    if (!arrayOk)
                    {
                        nDimensions = 1;
                        nSize = 1;
                        nMin = new int[nDimensions];
                        nMin[0] = 1;
                        nMax = new int[nDimensions];
                        nMax[0] = 1;
                        nCurrent = new int[nDimensions];
                        nCurrent[0] = 1;
                    }

                    // Every dimension starts at its minimum index.
                    int[] nValue = new int[nDimensions];
                    for (int iDimension = 0; iDimension < nDimensions; iDimension++)
                    {
                        nValue[iDimension] = nMin[iDimension];
                    }
                    bool bFinished = false;
                    do
                    {
                        // The index values are also joined into the row name, e.g. {1,2} becomes
                        // "[1,2]".
                        object[] indexes = new object[nDimensions];
                        string strIndex = "";
                        for(int iDimension = 0; iDimension < nDimensions; iDimension++)
                        {
                            indexes[iDimension] = nValue[iDimension];
                            if (!string.IsNullOrEmpty(strIndex)) strIndex += ",";
                            strIndex += nValue[iDimension].ToString();
                        }
                        object val = currentItem.GetValue(gridObject, indexes);
                        // Index positions whose value is null get no row.
                        if(val != null)
                        {
                            int iRow = grid.Rows.Add();
                            grid.Rows[iRow].Cells[0].Value = "[" + strIndex + "]";
                            try
                            {
                                // The index is copied into the tag, because nValue keeps changing
                                // while the loop goes on.
                                itemObject item = new itemObject() { Item = currentItem };
                                item.Index = new int[nDimensions];
                                for (int i = 0; i < nDimensions; i++) item.Index[i] = nValue[i];
                                grid.Rows[iRow].Cells[1].Tag = item;
                            }
                            catch (Exception)
                            {
                                break;
                            }
                        }

                        // Steps through the indexes like an odometer, last dimension fastest. With
                        // Min {1,1} and Max {2,3} the order is
                        // [1,1],[1,2],[1,3],[2,1],[2,2],[2,3]; the loop stops when dimension 0
                        // passes its maximum.
                        for(int currentDimension = nDimensions-1; currentDimension >= 0; currentDimension--)
                        {
                            nValue[currentDimension]++;
                            if (nValue[currentDimension] > nMax[currentDimension])
                            {
                                if (currentDimension == 0)
                                {
                                    bFinished = true;
                                    break;
                                }
                                else
                                {
                                    nValue[currentDimension] = nMin[currentDimension];
                                }
                            }
                            else
                            {
                                break;
                            }

                        }

                    } while (!bFinished);

                }
                LastObject = gridObject;
            }
            // The guard is released before the refresh, which would otherwise return at once and
            // leave the new rows without values.
            UpdatingGrid = false;
            RefreshPropertyGrid(this.grid);
            Lbl_Object.Text = LastName;
            Lbl_Object.BringToFront();
            // The object's ToString text names the shown object in the type label.
            Lbl_ObjectType.Text = gridObject.ToString();
        }
        /// <summary>
        /// Row tag: Item holds the PropertyInfo, and Index is null for a plain property or holds
        /// the index values for an indexer row.
        /// </summary>
        class itemObject
        {
            public object Item;
            public int[] Index;
        }
        /// <summary>
        /// Rereads every row's value from LastObject through the PropertyInfo and index stored in
        /// its tag. An exception on one row leaves that cell unchanged and moves on to the next.
        /// </summary>
        private void RefreshPropertyGrid(DataGridView grid)
        {
            if (UpdatingGrid) return;
            UpdatingGrid = true;
            for(int row = 0; row < grid.RowCount; row++)
            {
                itemObject itemO = this.grid.Rows[row].Cells[1].Tag as itemObject;
                PropertyInfo currentItem = (PropertyInfo)itemO.Item;

                try {
                    if (itemO.Index == null)
                    {
                        grid.Rows[row].Cells[1].Value = currentItem.GetValue(LastObject, null);
                    }
                    else
                    {
                        object[] indexes = new object[itemO.Index.Length];
                        for (int i = 0; i < itemO.Index.Length; i++) indexes[i] = itemO.Index[i];
                        grid.Rows[row].Cells[1].Value = currentItem.GetValue(LastObject, indexes);
                    }
                }
                catch (Exception)
                {

                }
            }
            UpdatingGrid = false;
        }
        /// <summary>
        /// Writes an edited cell back to LastObject. On any failure it shows a message naming the
        /// value and the row, and does not raise OnDataChanged.
        /// </summary>
        private void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                itemObject itemO = grid.Rows[e.RowIndex].Cells[1].Tag as itemObject;
                PropertyInfo currentItem = (PropertyInfo)itemO.Item;
                if (itemO.Index == null)
                {
                    object val = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    // A null cell is treated as an empty string before conversion.
                    if (val == null) val = "";
                    // TimeSpan text is parsed here, e.g. "01:30:00" becomes 1h30m. A parsed
                    // TimeSpan passes through ChangeType unchanged, while unparsable text makes
                    // ChangeType throw.
                    if (currentItem.PropertyType.Name == "TimeSpan")
                    {
                        TimeSpan ts = new TimeSpan();
                        if(TimeSpan.TryParse(val as string, out ts))
                            val = ts;
                    }
                    // ChangeType turns the cell text into the property type, e.g. "42" into Int32
                    // 42 for an Int32 property.
                    currentItem.SetValue(LastObject, Convert.ChangeType(val, currentItem.PropertyType));
                }
                else
                {
                    object[] indexes = new object[itemO.Index.Length];
                    for (int i = 0; i < itemO.Index.Length; i++) indexes[i] = itemO.Index[i];
                    currentItem.SetValue(LastObject, Convert.ChangeType(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, currentItem.PropertyType), indexes);
                }
                OnDataChanged?.Invoke();
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format("Could not write '{0}' to {1}", grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, grid.Rows[e.RowIndex].Cells[0].Value));
            }
        }

        /// <summary>
        /// Picks an action from the type of the current value: an enum opens the choice list, a
        /// System type is edited, and any other type is opened as a nested object. Null values do
        /// nothing.
        /// </summary>
        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Mono's grid starts an edit on every double-click, whatever its EditMode says; that
            // edit is dropped, so only this handler decides what the double-click does.
            grid.CancelEdit();
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex != 1) grid.EndEdit();
            var val = grid.Rows[e.RowIndex].Cells[1].Value;
            if (val == null) return;
            Type type = val.GetType();
            if (type.IsEnum)
            {
                lst_Enum.Items.Clear();
                Array items = type.GetEnumValues();
                foreach (var item in items) lst_Enum.Items.Add(item);
                for(int i = 0; i < lst_Enum.Items.Count; i++)
                {
                    if(lst_Enum.Items[i].ToString() == val.ToString())
                    {
                        lst_Enum.SelectedIndex = i;
                        break;
                    }
                }
                // The event args are kept in the list's Tag so lst_Enum_Click knows which row to
                // write. The grid stays disabled until a choice is made.
                lst_Enum.Tag = e;
                lst_Enum.Left = (grid.Width - lst_Enum.Width) / 2;
                lst_Enum.Top = (grid.Height - lst_Enum.Height) / 2;
                lst_Enum.Visible = true;
                lst_Enum.BringToFront();
                grid.Enabled = false;
            }
            else if (type.FullName.StartsWith("System."))
            {
                // Only the value column reacts; a double-click on the name column of a
                // System-typed row does nothing more.
                if (e.ColumnIndex == 1)
                {
                    try
                    {
                        itemObject itemO = grid.Rows[e.RowIndex].Cells[1].Tag as itemObject;
                        PropertyInfo currentItem = (PropertyInfo)itemO.Item;
                        if (currentItem.PropertyType.Name == "Boolean")
                        {
                            if (itemO.Index == null)
                            {
                                // Booleans are toggled directly from the value shown in the cell,
                                // with no editor.
                                currentItem.SetValue(LastObject, !(bool)val);
                            }
                            else
                            {
                                object[] indexes = new object[itemO.Index.Length];
                                for (int i = 0; i < itemO.Index.Length; i++) indexes[i] = itemO.Index[i];
                                currentItem.SetValue(LastObject, !(bool)val, indexes);
                            }
                        }
                        else
                        {
                            if (TouchScreen)
                            {
                                // Stored so OnPopupKeyboardClosed can write the typed text back
                                // into this cell.
                                keyboardEventArgs = e;
                                keyboard.Text = val.ToString();
                                // String properties get the alphabetical layout, and any other
                                // System type gets the numeric layout.
                                if (currentItem.PropertyType.Name == "String") keyboard.ShowDialog(enumKeyboardType.Alphabetical);
                                else keyboard.ShowDialog(enumKeyboardType.Numeric);
                            }
                            else grid.BeginEdit(false);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            else
            {
                grid.EndEdit();
                // The view being left is pushed so Back can return to it.
                lstPreviousObjects.Add(new clsObjectData()
                {
                    Name = LastName, Object = LastObject
                });
                string strName = grid.Rows[e.RowIndex].Cells[0].Value.ToString();
                // A dot joins a property name but not an index row, e.g. "Drive" with "Speed"
                // gives "Drive.Speed" and "Drive" with "[2]" gives "Drive[2]"; an empty path takes
                // the name alone.
                if (!string.IsNullOrEmpty(LastName) && !strName.StartsWith("[")) LastName += ".";
                LastName += strName;
                Cmd_Back.Visible = lstPreviousObjects.Count > 0;
                fillPropertyGrid(grid, val);
            }
            // Raised for every double-click that reaches here, whichever branch ran.
            OnDataChanged?.Invoke();
        }

        /// <summary>
        /// Commits the chosen enum item through the normal end-edit path, then hides the list and
        /// re-enables the grid.
        /// </summary>
        private void lst_Enum_Click(object sender, EventArgs e)
        {
            DataGridViewCellEventArgs arg = (DataGridViewCellEventArgs)lst_Enum.Tag;
            grid.Rows[arg.RowIndex].Cells[1].Value = lst_Enum.SelectedItem;
            grid_CellEndEdit(this, arg);
            lst_Enum.Visible = false;
            grid.Enabled = true;
        }
        DataGridViewCellEventArgs keyboardEventArgs = null;
        /// <summary>
        /// A canceled keyboard changes nothing. Otherwise the typed text goes into the remembered
        /// cell and is converted and written like an in-cell edit.
        /// </summary>
        private void OnPopupKeyboardClosed(object sender, PopupKeyboard.KeyboardClosedEventArgs e)
        {
            if (e.Canceled) return;
            grid.Rows[keyboardEventArgs.RowIndex].Cells[keyboardEventArgs.ColumnIndex].Value = e.Text;
            grid_CellEndEdit(this, keyboardEventArgs);
        }

        /// <summary>
        /// Stretches the title panel across the top and keeps the button panel on the right edge.
        /// The grid fills the rest with a 10-pixel bottom margin, and the error label sits inside
        /// the grid's bottom edge and is hidden on every resize.
        /// </summary>
        private void Grid_Resize(object sender, EventArgs e)
        {
            panel_Labels.Width = this.Width;

            Lbl_ObjectType.Left = 0;
            Lbl_ObjectType.Width = panel_Labels.Width-5;

            panel_Buttons.Left = this.Width - panel_Buttons.Width;

            grid.Width = panel_Buttons.Left - grid.Left;
            grid.Height = this.Height - grid.Top - 10;

            Lbl_ModbusMsgEvent.Left = grid.Left + 1;
            Lbl_ModbusMsgEvent.Width = grid.Width - 2;
            Lbl_ModbusMsgEvent.Top = grid.Top + grid.Height - Lbl_ModbusMsgEvent.Height - 1;
            Lbl_ModbusMsgEvent.Visible = false;
        }
    }
}
