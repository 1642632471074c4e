using System;
using System.Reflection;
using System.Reflection.Emit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Mono has no WPF. protobuf-net reads the type of every property of a contract, and
    /// BorderOptions has a Thickness property, cell contents have alignments, display options
    /// describe themselves in a TextBlock of Inlines and a filter's actions in Runs, so under Mono
    /// a stand-in PresentationFramework with an empty Thickness, TextBlock, Inline and Run and the
    /// two alignment enums is handed in when the real one can't be found. Nothing ever makes one
    /// of them.
    /// </summary>
    static class WpfTypesUnderMono
    {
        static AssemblyBuilder presentationFramework;
        static bool installed;

        public static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null)
                return;
            installed = true;
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                if (new AssemblyName(e.Name).Name != "PresentationFramework")
                    return null;
                if (presentationFramework == null)
                {
                    presentationFramework = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                    var module = presentationFramework.DefineDynamicModule("PresentationFramework");
                    module.DefineType("System.Windows.Thickness", TypeAttributes.Public | TypeAttributes.Sealed, typeof(ValueType)).CreateType();
                    module.DefineType("System.Windows.Controls.TextBlock", TypeAttributes.Public).CreateType();
                    var inline = module.DefineType("System.Windows.Documents.Inline", TypeAttributes.Public).CreateType();
                    module.DefineType("System.Windows.Documents.Run", TypeAttributes.Public, inline).CreateType();
                    DefineEnum(module, "System.Windows.HorizontalAlignment", "Left", "Center", "Right", "Stretch");
                    DefineEnum(module, "System.Windows.VerticalAlignment", "Top", "Center", "Bottom", "Stretch");
                }
                return presentationFramework;
            };
        }

        static void DefineEnum(ModuleBuilder module, string name, params string[] values)
        {
            var builder = module.DefineEnum(name, TypeAttributes.Public, typeof(int));
            for (int i = 0; i < values.Length; i++)
                builder.DefineLiteral(values[i], i);
            builder.CreateType();
        }
    }
}
