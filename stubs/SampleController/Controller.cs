/*
 * Stand-in for a controller library as a controller's tooling generates it: the library that the
 * grid's dllFile names. Its first exported type, Controller, is the root object and derives from
 * class_ControllerCommunication; every other exported type is named SOMM_... so that the grid
 * skips it when it picks the root. The values simply live in the objects.
 */
using ControllerComm;
using System;
using System.ComponentModel;

namespace SampleController
{
    /// <summary>
    /// Root object of the controller, with one property of each kind the grid handles.
    /// </summary>
    public class Controller : class_ControllerCommunication
    {
        public bool Running { get; set; }
        public int Counter { get; set; } = 7;
        public string Name { get; set; } = "Line 1";
        public TimeSpan CycleTime { get; set; } = TimeSpan.FromSeconds(5);
        public SOMM_Mode Mode { get; set; } = SOMM_Mode.Manual;
        public SOMM_Drive Drive { get; } = new SOMM_Drive();
        public SOMM_Table Table { get; } = new SOMM_Table();
        [Browsable(false)]
        public string ServicePassword { get; set; } = "hidden";
    }

    /// <summary>
    /// Operating modes of the controller.
    /// </summary>
    public enum SOMM_Mode
    {
        Off, Manual, Automatic
    }

    /// <summary>
    /// A nested object of the root.
    /// </summary>
    public class SOMM_Drive
    {
        public int Speed { get; set; } = 1500;
        public bool Enabled { get; set; } = true;
    }

    /// <summary>
    /// The index bounds of an indexed object, read by the grid to list its rows.
    /// </summary>
    public interface SOMM_IArray
    {
        int Dimensions { get; }
        int Size { get; }
        int[] Min { get; }
        int[] Max { get; }
        int[] Count { get; }
    }

    /// <summary>
    /// A two-dimensional indexed object with indexes [1,1] to [2,3].
    /// </summary>
    public class SOMM_Table : SOMM_IArray
    {
        int[,] values = { { 11, 12, 13 }, { 21, 22, 23 } };
        public int Dimensions { get { return 2; } }
        public int Size { get { return values.Length; } }
        public int[] Min { get { return new int[] { 1, 1 }; } }
        public int[] Max { get { return new int[] { 2, 3 }; } }
        public int[] Count { get { return new int[] { 2, 3 }; } }
        public int this[int row, int column]
        {
            get { return values[row - 1, column - 1]; }
            set { values[row - 1, column - 1] = value; }
        }
    }
}
