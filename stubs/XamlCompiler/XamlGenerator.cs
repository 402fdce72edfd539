// Stand-in for the platform's XAML compiler. From each .xaml with an x:Class it writes the partial
// class's fields for the named elements and InitializeComponent(), which builds the element tree with
// the platform stand-in's types, sets the values those types hold and hooks the event handlers; for
// the Application it also writes Main. Layout, property elements and markup extensions are passed over.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace XamlCompiler
{
    [Generator]
    public class XamlGenerator : IIncrementalGenerator
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(file => file.Path.EndsWith(".xaml"))
                .Select((file, token) => file.GetText(token)?.ToString());
            context.RegisterSourceOutput(files, (output, text) =>
            {
                var root = XDocument.Parse(text).Root;
                string fullName = (string)root.Attribute(X + "Class");
                if (fullName == null)
                {
                    return;
                }
                string name = fullName.Substring(fullName.LastIndexOf('.') + 1);
                var fields = new StringBuilder();
                var body = new StringBuilder();
                string main = "";
                if (root.Name.LocalName == "Application")
                {
                    main = "public static void Main() => global::Windows.UI.Xaml.Application.Start(p => new " + name + "());";
                }
                int count = 0;
                foreach (var child in root.Elements().Where(e => !e.Name.LocalName.Contains(".")))
                {
                    body.AppendLine("this.Content = " + Build(child, fields, body, ref count) + ";");
                }
                output.AddSource(name + ".g.cs", "namespace " + fullName.Substring(0, fullName.LastIndexOf('.')) + "\n{\n    partial class " + name
                    + "\n    {\n" + fields + "\n        public void InitializeComponent()\n        {\n" + body + "        }\n\n        " + main + "\n    }\n}\n");
            });
        }

        /// <summary>
        /// Writes the statements that make one element and its children; returns the variable that holds it.
        /// </summary>
        private static string Build(XElement element, StringBuilder fields, StringBuilder body, ref int count)
        {
            // Every element is taken as a type of Windows.UI.Xaml.Controls, whatever its XML
            // namespace, whereas the platform's compiler resolves each element through its xmlns
            // mappings.
            string type = "global::Windows.UI.Xaml.Controls." + element.Name.LocalName;
            string name = (string)element.Attribute(X + "Name");
            string variable = name ?? "element" + count++;
            if (name != null)
            {
                fields.AppendLine("        private " + type + " " + name + ";");
                body.AppendLine(name + " = new " + type + "();");
                body.AppendLine(name + ".Name = " + SymbolDisplay.FormatLiteral(name, true) + ";");
            }
            else
            {
                body.AppendLine("var " + variable + " = new " + type + "();");
            }
            // Only the attributes in this switch take effect, and only Click and Checked are
            // hooked as events; the platform's compiler sets every attribute and wires any event
            // handler named in the XAML.
            foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None && !a.Value.StartsWith("{")))
            {
                string property = attribute.Name.LocalName;
                switch (property)
                {
                    case "Content":
                    case "Text":
                    case "Header":
                    case "GroupName":
                        body.AppendLine(variable + "." + property + " = " + SymbolDisplay.FormatLiteral(attribute.Value, true) + ";");
                        break;
                    case "SelectedIndex":
                        body.AppendLine(variable + ".SelectedIndex = " + int.Parse(attribute.Value) + ";");
                        break;
                    case "Visibility":
                        body.AppendLine(variable + ".Visibility = global::Windows.UI.Xaml.Visibility." + attribute.Value + ";");
                        break;
                    case "Click":
                    case "Checked":
                        body.AppendLine(variable + "." + property + " += " + attribute.Value + ";");
                        break;
                }
            }
            string add = element.Name.LocalName == "ComboBox" ? ".Items.Add({0});"
                : element.Name.LocalName == "Grid" || element.Name.LocalName == "StackPanel" ? ".Children.Add({0});" : ".Content = {0};";
            foreach (var child in element.Elements().Where(e => !e.Name.LocalName.Contains(".")))
            {
                body.AppendLine(variable + string.Format(add, Build(child, fields, body, ref count)));
            }
            return variable;
        }
    }
}
