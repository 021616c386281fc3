// Stand-in for the maker's application framework (LandetroAppFramework), which this repository
// doesn't hold: the types languard implements, calls and catches, with only the members it uses.
using System;

namespace LandetroAppFramework
{
    public interface IProductInformation
    {
        string DataPath { get; }
        string ShortName { get; }
        string AutocheckId { get; }
        int BuildNumber { get; }
        string DownloadLocation { get; }
        string HomePath { get; }
        string LanguageId { get; }
        bool IsEvaluation { get; }
    }

    public interface IAppInitializer
    {
        bool RunInitialization(IFramework framework);
    }

    public interface IFramework
    {
        void BroadcastRequest(string from, string request);
        void SendRequest(string from, string to, string description, bool synchronous, bool activate);
        void SendRequest(string from, string to, string description, bool synchronous, bool activate, string content);
        void SetMenuItemState(string name, bool enabled, bool visible);
        void RefreshMainFormTitle();
    }
}

namespace LandetroAppFramework.Exceptions
{
    public class FailedToInitializeException : Exception
    {
        public FailedToInitializeException(Exception innerException)
            : base("The application failed to initialize.", innerException)
        {
        }
    }

    public class InstanceAlreadyRunningException : Exception
    {
        public InstanceAlreadyRunningException()
            : base("Another instance of the application is running.")
        {
        }
    }
}
