// Stand-in for the desktop time-tracker host and the parts of its SDK that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Reflection;

using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;

namespace Finkit.ManicTime.Shared.Plugins
{
    public class PluginAttribute : Attribute { }

    public interface IServiceRegistry
    {
        void RegisterInstance<T>(T instance);
    }

    public class Host : IServiceRegistry
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void RegisterInstance<T>(T instance) { services[typeof(T)] = instance; }

        public T Resolve<T>() { return (T)services[typeof(T)]; }

        public static Host Load(Assembly plugin)
        {
            var host = new Host();
            foreach (var type in plugin.GetTypes())
                if (type.IsDefined(typeof(PluginAttribute)))
                    Activator.CreateInstance(type, host);
            return host;
        }

        static void Main(string[] args)
        {
            var retriever = Load(Assembly.LoadFrom(args[0])).Resolve<IDocumentRetreiver>();
            for (int i = 1; i < args.Length; i++)
            {
                string result;
                try
                {
                    var doc = retriever.GetDocument(new ApplicationInfo { ProcessName = args[i] });
                    result = doc == null ? "no document" : doc.Name + " " + doc.Path;
                }
                catch (Exception e) { result = e.Message; }
                Console.WriteLine(args[i] + ": " + result);
            }
        }
    }
}

namespace ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking
{
    public class ApplicationInfo { public string ProcessName { get; set; } }

    public class DocumentInfo
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string DetailedName { get; set; }
    }

    public interface IDocumentRetreiver
    {
        DocumentInfo GetDocument(ApplicationInfo application);
    }
}

namespace ManicTime.Client.Tracker.Win.EventTracking.Publishers.ApplicationTracking.Handlers.DocumentTracking
{
    public enum DocumentCacheOption { NoCaching, CachePerWindowTitle }

    public class DocumentRetreiverAttribute : Attribute
    {
        public DocumentCacheOption DocumentCacheOption { get; set; }
    }

    public abstract class DocumentRetreiverBase : IDocumentRetreiver
    {
        public DocumentInfo GetDocument(ApplicationInfo application)
        {
            return CheckForProcess(application) ? GetCurrentDocument() : null;
        }

        protected abstract bool CheckForProcess(ApplicationInfo application);

        protected abstract DocumentInfo GetCurrentDocument();
    }
}

namespace Finkit.ManicTime.Common.Win32.COM
{
    public static class ReflectionDynamicWrapperExtension
    {
        public static dynamic AsDynamic(this object target) { return target; }
    }
}
