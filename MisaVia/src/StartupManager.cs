/*
 * Runs the application's launch and exit steps around the Prism bootstrapper. On startup it writes
 * a wizard flag to the current user's registry, adjusts the culture for one locale, and looks for
 * a launch argument with a URI-scheme prefix, taking a return address from it. It then runs the
 * bootstrapper. A resolve handler falls back to the installed UI culture when resources are
 * requested for an unsupported language. On exit, a launch of that kind opens the return address
 * if it is an absolute HTTP or HTTPS URI.
 */
using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Localization;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Threading;


namespace MisaVia
{
    public class StartupManager
    {
        string[] startupParams;
        DiscoveryZone discoveryZone;
        bool fallbackResolved;
        public StartupManager(string[] startupParams)
        {
            this.startupParams = startupParams;
            // Hooked before the bootstrapper runs, so localization resource lookups during startup
            // reach the handler.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            discoveryZone = new DiscoveryZone() { IsDZMode = false };
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            
            if (args.Name.Contains("MisaVia.Localization.resources"))
            {
                // The language check runs at most once per instance, however many resource lookups
                // arrive.
                if (!fallbackResolved)
                {
                    fallbackResolved = true;
                    int cultureStart = args.Name.IndexOf("Culture=") + 8;
                    // For a name containing "Culture=fr-FR, PublicKeyToken=...", the start is just
                    // past "Culture=" and the end is at the next comma, giving "fr-FR".
                    string cultureName = args.Name.Substring(cultureStart, args.Name.IndexOf(",", cultureStart) - cultureStart);
                    if (!TranslationManager.Instance.Languages.Contains(CultureInfo.CreateSpecificCulture(cultureName), new CultureInfoComparer()))
                    {
                        TranslationManager.Instance.CurrentLanguage = CultureInfo.InstalledUICulture;
                    }
                }
            }

            return args.RequestingAssembly;
        }

        public StartupManager RunStartupConditions()
        {
            // Mark the wizard as run in the user's registry settings
            try
            {
                var key = "HKEY_CURRENT_USER\\Software\\Intel\\Intel Smart Connect Technology\\Always Updated";
                // Any failure writing the value is caught and startup continues.
                Registry.SetValue(key, "Wizard", 1, RegistryValueKind.DWord);
            }
            catch
            {
            }
            // French (Canada) would otherwise fall back to the neutral language resources unless
            // overridden here.
            if (Thread.CurrentThread.CurrentCulture.LCID == 3084)
            {
                CultureInfo culture = CultureInfo.CreateSpecificCulture("fr-CA");
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
            try
            {
                // Detect DZ mode from the launch parameters
                string dzString = startupParams.FirstOrDefault(s => s.ToLower().StartsWith("intelsct:"));
                if (dzString != null)
                {
                    RunDZLaunchCondition(dzString);
                }
            }
            catch
            {
            }
            Bootstrapper bootstrapper = new Bootstrapper();
            bootstrapper.Run();

            // Returning the instance lets App keep it and call RunExitConditions on exit.
            return this;
        }




        private void RunDZLaunchCondition(string startupParam)
        {
            // Parse DZ URI and setup DZ object
            discoveryZone.DZCommandParam = startupParam;
            discoveryZone.IsDZMode = true;
            discoveryZone.DZReturnUri = string.Empty;

            try
            {
                int returnUriIndex = startupParam.ToUpperInvariant().IndexOf("RETURNURI");
                if (returnUriIndex >= 0)
                {
                    discoveryZone.DZReturnUri = startupParam.Substring(returnUriIndex + 10);
                }
            }
            catch
            {
            }
        }

        public StartupManager RunExitConditions()
        {
            if (discoveryZone.IsDZMode)
            {
                // Trigger browser immediately
                Thread returnURIThread = new Thread(() =>
                    {
                        try
                        {
                            Uri returnUri;
                            // Anything other than an absolute http or https URI is not started.
                            if (Uri.TryCreate(discoveryZone.DZReturnUri, UriKind.Absolute, out returnUri)
                                && (returnUri.Scheme == Uri.UriSchemeHttp || returnUri.Scheme == Uri.UriSchemeHttps))
                            {
                                Process.Start(discoveryZone.DZReturnUri);
                            }
                        }
                        catch
                        {
                        }
                    }
                );
                // New threads are foreground by default, so the process stays alive until the
                // launch attempt finishes.
                returnURIThread.Start();

            }

            return this;
        }
    }
}
