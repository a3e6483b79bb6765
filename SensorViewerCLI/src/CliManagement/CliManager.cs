/*
 * Drives one command-line run from already parsed arguments. A standard run builds the data model
 * from the input config file and then blocks until Enter is pressed or the timeout ends. A config
 * creation run builds a model with loaded or default settings, then waits on an AutoResetEvent
 * until the completion handler has saved the config to the output path. Disposing releases the
 * data model if one was built.
 */
using System;
using System.Threading;
using SensorViewer.CLI.DataModels;
using SensorViewer.Common.Utils;

namespace SensorViewer.CLI.CliManagement
{
    public class CliManager : IDisposable
    {
        /// <summary>
        /// Waits for Enter, with or without a time limit; only standard runs use it.
        /// </summary>
        private readonly InputWaiter _reader;
        private MainCliDataModel _mainCliDataModel;
        private string _outputFilePath;
        /// <summary>
        /// Created only for config creation; the completion handler sets it to release the wait at
        /// the end of Run.
        /// </summary>
        private AutoResetEvent _waitHandle;
        /// <summary>
        /// Stays 0 until the config has been saved once, then becomes 1; it changes only through
        /// Interlocked, so two racing calls cannot both save.
        /// </summary>
        private int _completionHandled;

        public CliManager()
        {
            _reader = new InputWaiter();
        }

        public void Run(ParsedArgs args)
        {
            switch (args.ArgsType)
            {
                case ArgsType.Standard:
                    _mainCliDataModel = new MainCliDataModel(args.InputConfigFilePath);
                    // Timeout is -1 unless -t was given, so a plain standard run waits for Enter
                    // with no limit.
                    WaitForInputOrTimeout(args.Timeout);
                    break;
                case ArgsType.ConfigCreation:
                    _outputFilePath = args.OutputConfigFilePath;

                    _waitHandle = new AutoResetEvent(false);
                    _mainCliDataModel = new MainCliDataModel(args.InputConfigFilePath, args.ApiType);
                    // The subscription is made only after the constructor has returned; loading
                    // that already ended inside the constructor raised the event before it, so the
                    // file is saved here instead.
                    _mainCliDataModel.InitializationCompleted += MainCliDataModelOnInitializationCompleted;
                    if (!_mainCliDataModel.IsInitializationInProgress)
                    {
                        MainCliDataModelOnInitializationCompleted(_mainCliDataModel, EventArgs.Empty);
                    }

                    // Blocks until the handler has saved the file and called Set.
                    _waitHandle.WaitOne();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(args.ArgsType.ToString());
            }
        }

        private void MainCliDataModelOnInitializationCompleted(object sender, EventArgs eventArgs)
        {
            // Completion ending on the API's thread can reach here both through the event and through
            // the check in Run; only the first call saves the file.
            if (Interlocked.Exchange(ref _completionHandled, 1) != 0)
            {
                return;
            }

            // Unsubscribing after the first handled call keeps later raises of the event from
            // reaching this handler.
            _mainCliDataModel.InitializationCompleted -= MainCliDataModelOnInitializationCompleted;

            _mainCliDataModel.SettingsDataModel.ConfigDataModel.SaveToFile(_outputFilePath);

            _waitHandle.Set();
        }

        private void WaitForInputOrTimeout(long timeoutSec)
        {
            // For example, 30 waits up to 30 seconds, while 0 or the default -1 waits for Enter
            // without a limit.
            var timeoutIsSet = timeoutSec > 0;
            if (timeoutIsSet)
            {
                var timeout = TimeSpan.FromSeconds(timeoutSec);
                _reader.ReadLine(timeout);
            }
            else
            {
                _reader.ReadLine();
            }
        }

        public void Dispose()
        {
            if (_mainCliDataModel != null)
            {
                _mainCliDataModel.Dispose();
            }
        }
    }
}
