/*
 * The data tests call Install in their constructor. When the real assembly loads, Install does
 * nothing; otherwise every failed PresentationFramework load gets one generated assembly, which
 * Build creates on first request.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;

namespace MisaVia.Tests
{
    /// <summary>
    /// Mono has no PresentationFramework. The product's CSV and log classes only name its
    /// IValueConverter interface, so the tests hand Mono an in-memory assembly holding that one
    /// interface when PresentationFramework is asked for.
    /// </summary>
    public static class PresentationFrameworkShim
    {
        private static Assembly shim;

        public static void Install()
        {
            // Type.GetType returns null when the assembly cannot be loaded, so the handler is
            // added only where the real framework is absent.
            if (Type.GetType("System.Windows.Data.IValueConverter, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null)
            {
                return;
            }

            // AssemblyResolve fires only after a normal load fails. Returning null for other names
            // lets those loads fail as they would anyway.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                e.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal) ? Build() : null;
        }

        private static Assembly Build()
        {
            // Built once and reused, because a second build would yield a different
            // IValueConverter type.
            if (shim == null)
            {
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                TypeBuilder converter = assembly.DefineDynamicModule("PresentationFramework").DefineType(
                    "System.Windows.Data.IValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
                var parameters = new[] { typeof(object), typeof(Type), typeof(object), typeof(CultureInfo) };
                foreach (string name in new[] { "Convert", "ConvertBack" })
                {
                    // Each method takes object, Type, object and CultureInfo and returns object.
                    // Interface methods must be abstract, virtual and new-slot.
                    converter.DefineMethod(name, MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, typeof(object), parameters);
                }

                // The type is finished before the assembly is cached, so no caller receives it
                // half-built.
                converter.CreateType();
                shim = assembly;
            }

            return shim;
        }
    }
}
