using System;
using System.Windows.Forms;
using PageEditor.UI;

namespace QuestionnaireDemo
{
    /// <summary>
    /// Opens the questionnaire as the check-up program does:
    ///   new PAGEID REGID CID [ACCOUNT]          a new questionnaire for a registration
    ///   view PAGEID MAINID                      saved answers, read-only
    ///   edit PAGEID MAINID REGID CID [ACCOUNT]  saved answers, to edit and save again
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string Arg(int i) => args.Length > i ? args[i] : null;
            Form form;
            switch (Arg(0))
            {
                case "new" when args.Length >= 4:
                    form = new FrmView(args[1], int.Parse(args[2]), int.Parse(args[3]), Arg(4));
                    break;
                case "view" when args.Length == 3:
                    form = new FrmView(args[1], args[2]);
                    break;
                case "edit" when args.Length >= 5:
                    form = new FrmView(args[1], args[2], true, int.Parse(args[3]), int.Parse(args[4]), Arg(5));
                    break;
                default:
                    Console.Error.WriteLine("usage: new PAGEID REGID CID [ACCOUNT] | view PAGEID MAINID | edit PAGEID MAINID REGID CID [ACCOUNT]");
                    return 2;
            }
            Application.EnableVisualStyles();
            Application.Run(form);
            return 0;
        }
    }
}
