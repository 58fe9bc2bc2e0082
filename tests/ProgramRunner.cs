using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Obrotro.Reporting;

namespace Wastecheck.Tests
{
    /// <summary>
    /// Runs one report step of the program in a process of its own, started by ReportTests: the
    /// program reads its templates from Application.StartupPath, the folder of the started
    /// executable, which in the test host is not the folder these files are copied to.
    /// The document is the program's own, read from $HOME.
    /// </summary>
    internal static class ProgramRunner
    {
        private static int Main(string[] args)
        {
            switch (args[0])
            {
                case "report":
                    Report report = new Report(Program.Document);
                    report.BuildReport(Path.Combine(Application.StartupPath, "Report.xrtp"));
                    report.Publish(args[1], ReportFormat.PDF);
                    break;
                case "recommend":
                    Console.Write(new FragmentBuilder(Program.Document).BuildRecomendFragment());
                    break;
                case "text":
                    Report texts = new Report(Program.Document);
                    for (int i = 1; i < args.Length; i++)
                        Console.WriteLine(texts.OnGetText(args[i]) ?? "<null>");
                    break;
                case "diagram":
                    PrintFlows(new DiagramImageBuilder(Program.Document));
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Builds the image, then prints each flow of the filled template: label, link text,
        /// line width and visibility.
        /// </summary>
        private static void PrintFlows(DiagramImageBuilder builder)
        {
            using (builder.BuildImage())
            {
            }
            BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (string list in new[] { "m_HFlows", "m_DFlows", "m_VFlows", "m_GFlows" })
            {
                foreach (object flow in (IEnumerable)typeof(DiagramImageBuilder).GetField(list, any).GetValue(builder))
                {
                    var link = (ZenlaRen.Diagram.NLineLink)flow.GetType().GetField("m_Link", any).GetValue(flow);
                    var label = (ZenlaRen.Diagram.NShapeNode)flow.GetType().GetField("m_Label", any).GetValue(flow);
                    Console.WriteLine("{0}|{1}|{2}|{3}", label.BoxText, link.BoxText, link.LineProps.Width, link.Visible);
                }
            }
        }
    }
}
