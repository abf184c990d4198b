/*
 * The example host: a window holding one ObjectPropertyGrid. Arguments: the controller library
 * for dllFile, the controller's address, and --touch for the popup keyboard. It connects once the
 * window is shown, calls Update every 500 ms and disconnects when the window closes.
 */
using SOM2ViewerLib;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Example
{
    static class Program
    {
        /// <summary>
        /// Usage: Example.exe [controller library] [address] [--touch]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string[] values = args.Where(x => x != "--touch").ToArray();
            ObjectPropertyGrid propertyGrid = new ObjectPropertyGrid()
            {
                Dock = DockStyle.Fill,
                ShowTitle = true,
                TouchScreen = args.Contains("--touch"),
                dllFile = values.Length > 0 ? Path.GetFullPath(values[0]) : null,
                IPAddress = values.Length > 1 ? values[1] : null
            };
            Form form = new Form() { Text = "SOM2Viewer example", Width = 900, Height = 600 };
            form.Controls.Add(propertyGrid);
            Timer updateTimer = new Timer() { Interval = 500 };
            updateTimer.Tick += (sender, e) => propertyGrid.Update();
            form.Shown += (sender, e) =>
            {
                propertyGrid.Connect();
                updateTimer.Start();
            };
            form.FormClosed += (sender, e) =>
            {
                updateTimer.Stop();
                propertyGrid.Disconnect();
            };
            Application.Run(form);
        }
    }
}
