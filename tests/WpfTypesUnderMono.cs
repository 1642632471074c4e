using System;
using System.Reflection;
using System.Reflection.Emit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Mono has no WPF. protobuf-net reads the type of every property of a contract, and
    /// BorderOptions has a Thickness property, cell contents have alignments, display options
    /// describe themselves in a TextBlock of Inlines and a filter's actions in Runs, and a table's
    /// HUD manager keeps its view in a FrameworkElement, a Grid and a Window, so under Mono a
    /// stand-in PresentationFramework with a Thickness of four sides, an empty TextBlock, Inline, Run,
    /// FrameworkElement, Grid and Window, the two alignment enums, Dock and SystemParameters' screen
    /// size (telemetry's) is handed in when the real one can't be found, with the GridLength of a
    /// grid logical's columns; likewise a stand-in PresentationCore with an empty KeyEventArgs, which
    /// the editor's keyboard scopes (a stat page) take, the Brush a preflop diagram's fields hold,
    /// and a BitmapImage that loads nothing, the replayer's table image. Nothing makes one of them
    /// but GridLength.Auto and the table image.
    /// </summary>
    static class WpfTypesUnderMono
    {
        static AssemblyBuilder presentationFramework;
        static AssemblyBuilder presentationCore;
        static bool installed;

        public static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null)
                return;
            installed = true;
            // WPF registers the pack scheme of resource addresses (the replayer's images).
            UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                if (new AssemblyName(e.Name).Name == "PresentationCore")
                {
                    if (presentationCore == null)
                    {
                        presentationCore = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
                        var coreModule = presentationCore.DefineDynamicModule("PresentationCore");
                        coreModule.DefineType("System.Windows.Input.KeyEventArgs", TypeAttributes.Public).CreateType();
                        coreModule.DefineType("System.Windows.Media.Brush", TypeAttributes.Public).CreateType();
                        var bitmapImage = coreModule.DefineType("System.Windows.Media.Imaging.BitmapImage", TypeAttributes.Public);
                        var il = bitmapImage.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(Uri) }).GetILGenerator();
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Call, typeof(object).GetConstructor(Type.EmptyTypes));
                        il.Emit(OpCodes.Ret);
                        bitmapImage.CreateType();
                    }
                    return presentationCore;
                }
                if (new AssemblyName(e.Name).Name != "PresentationFramework")
                    return null;
                if (presentationFramework == null)
                {
                    presentationFramework = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                    var module = presentationFramework.DefineDynamicModule("PresentationFramework");
                    // A margin's four sides, which a table's cells pad themselves with.
                    var thickness = module.DefineType("System.Windows.Thickness", TypeAttributes.Public | TypeAttributes.Sealed, typeof(ValueType));
                    var constructor = thickness.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(double), typeof(double), typeof(double), typeof(double) }).GetILGenerator();
                    var uniform = thickness.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(double) }).GetILGenerator();
                    var sides = new[] { "Left", "Top", "Right", "Bottom" };
                    for (int i = 0; i < sides.Length; i++)
                    {
                        var field = thickness.DefineField("_" + sides[i], typeof(double), FieldAttributes.Private);
                        constructor.Emit(OpCodes.Ldarg_0);
                        constructor.Emit(OpCodes.Ldarg_S, (byte)(i + 1));
                        constructor.Emit(OpCodes.Stfld, field);
                        uniform.Emit(OpCodes.Ldarg_0);
                        uniform.Emit(OpCodes.Ldarg_1);
                        uniform.Emit(OpCodes.Stfld, field);
                        var get = thickness.DefineMethod("get_" + sides[i], MethodAttributes.Public | MethodAttributes.SpecialName, typeof(double), Type.EmptyTypes).GetILGenerator();
                        get.Emit(OpCodes.Ldarg_0);
                        get.Emit(OpCodes.Ldfld, field);
                        get.Emit(OpCodes.Ret);
                        var set = thickness.DefineMethod("set_" + sides[i], MethodAttributes.Public | MethodAttributes.SpecialName, null, new[] { typeof(double) }).GetILGenerator();
                        set.Emit(OpCodes.Ldarg_0);
                        set.Emit(OpCodes.Ldarg_1);
                        set.Emit(OpCodes.Stfld, field);
                        set.Emit(OpCodes.Ret);
                    }
                    constructor.Emit(OpCodes.Ret);
                    uniform.Emit(OpCodes.Ret);
                    thickness.CreateType();
                    module.DefineType("System.Windows.Controls.TextBlock", TypeAttributes.Public).CreateType();
                    var inline = module.DefineType("System.Windows.Documents.Inline", TypeAttributes.Public).CreateType();
                    module.DefineType("System.Windows.Documents.Run", TypeAttributes.Public, inline).CreateType();
                    module.DefineType("System.Windows.FrameworkElement", TypeAttributes.Public).CreateType();
                    module.DefineType("System.Windows.Controls.Grid", TypeAttributes.Public).CreateType();
                    module.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
                    // A grid column's width: GridLength.Auto is the empty value.
                    var gridLength = module.DefineType("System.Windows.GridLength", TypeAttributes.Public | TypeAttributes.Sealed, typeof(ValueType));
                    var auto = gridLength.DefineMethod("get_Auto", MethodAttributes.Public | MethodAttributes.Static, gridLength, Type.EmptyTypes).GetILGenerator();
                    auto.DeclareLocal(gridLength);
                    auto.Emit(OpCodes.Ldloca_S, (byte)0);
                    auto.Emit(OpCodes.Initobj, gridLength);
                    auto.Emit(OpCodes.Ldloc_0);
                    auto.Emit(OpCodes.Ret);
                    gridLength.CreateType();
                    DefineEnum(module, "System.Windows.HorizontalAlignment", "Left", "Center", "Right", "Stretch");
                    DefineEnum(module, "System.Windows.VerticalAlignment", "Top", "Center", "Bottom", "Stretch");
                    DefineEnum(module, "System.Windows.Controls.Dock", "Left", "Top", "Right", "Bottom");
                    // Telemetry reads the screen size; it is 0x0.
                    var parameters = module.DefineType("System.Windows.SystemParameters", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
                    foreach (var name in new[] { "get_PrimaryScreenWidth", "get_PrimaryScreenHeight" })
                    {
                        var il = parameters.DefineMethod(name, MethodAttributes.Public | MethodAttributes.Static, typeof(double), Type.EmptyTypes).GetILGenerator();
                        il.Emit(OpCodes.Ldc_R8, 0d);
                        il.Emit(OpCodes.Ret);
                    }
                    parameters.CreateType();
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
