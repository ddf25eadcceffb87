using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using Finkit.ManicTime.Common.Win32.COM;

using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using ManicTime.Client.Tracker.Win.EventTracking.Publishers.ApplicationTracking.Handlers.DocumentTracking;

namespace Plugins.AutoDeskInventor
{
    // DocumentCacheOption.NoCaching - the publisher should always read the document (screen scrape it, get it from automation object, etc.).
    // DocumentCacheOption.CachePerWindowTitle - the publisher should cache (remember) the document for the window title.
    [DocumentRetreiver(DocumentCacheOption = DocumentCacheOption.CachePerWindowTitle)]
    public class InventorRetriever : DocumentRetreiverBase
    {
        private const uint RpcServerCallRetryLater = 0x8001010A;

        protected override bool CheckForProcess(ApplicationInfo application)
        {
            // Only processes named "Inventor" are handled, matched without regard to case, so
            // "inventor" and "INVENTOR" count as well.
            return string.Equals(application.ProcessName, "Inventor", StringComparison.InvariantCultureIgnoreCase);
        }

        // Creating a dictionary to store and potentially reuse found information
        readonly Dictionary<string, DocumentInfo> docPathCache = new Dictionary<string, DocumentInfo>();

        protected override DocumentInfo GetCurrentDocument()
        {
            dynamic inventor = null;
            dynamic invDoc = null;
            try
            {
                // Any failure here, such as an unregistered ProgID or an unavailable application,
                // is not caught and goes to the caller. The finally block still runs.
                inventor = System.Activator.CreateInstance(Type.GetTypeFromProgID("Inventor.Application"));
                invDoc = ReflectionDynamicWrapperExtension.AsDynamic(inventor).ActiveDocument;
                var invDocPath = ReflectionDynamicWrapperExtension.AsDynamic(invDoc).FullFileName;

                // A null or empty full path means there is no file to record time against, so no
                // document is returned.
                if (string.IsNullOrEmpty(invDocPath))
                    return null;

                return new DocumentInfo
                {
                    Name = Path.GetFileNameWithoutExtension(invDocPath),
                    Path = invDocPath,
                    DetailedName = ""
                };
            }
            finally
            {
                // A reference stays null when its step threw, so there is nothing to release.
                if (invDoc != null)
                {
                    Marshal.ReleaseComObject(invDoc);
                }
                if (inventor != null)
                {
                    Marshal.ReleaseComObject(inventor);
                }
            }
        }
    }
}
