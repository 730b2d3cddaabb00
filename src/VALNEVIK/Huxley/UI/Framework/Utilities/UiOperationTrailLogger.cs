using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Keeps the trail of what the user did: each command is logged with the view it came from,
    /// then run.
    /// </summary>
    public class UiOperationTrailLogger
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static UiOperationTrailLogger Default { get; } = new UiOperationTrailLogger();

        public void ExecuteCommand(UIViewType viewType, string commandText, Action action)
        {
            _logger.Info($"{viewType}: {commandText}");
            action();
        }
    }
}
