/*
 * Opens the registry settings store in the shared Store field, runs the RunTransfers form, and
 * disposes the store when the form closes.
 */
using System;
using System.Windows.Forms;

namespace ImageFetch {
    static class Program {
        public static RegistryStore Store;

        [STAThread]
        static void Main() {
            using (Store = new RegistryStore()) {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new RunTransfers());
            }
        }
    }
}
