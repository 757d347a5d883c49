using System;
using System.Threading;

namespace DraroNex
{
    /// <summary>
    /// What a timed polling send needs: the command, where to report it and where to post a failure.
    /// </summary>
    public class State
    {
        public SynchronizationContext Context { get; }

        public IProgress<ProgressReport> Progress { get; }

        public byte[] Command { get; }

        /// <summary>
        /// When empty, the sent command is left out of the event log.
        /// </summary>
        public string DisplayCommand { get; }

        public SendOrPostCallback Callback { get; }

        /// <summary>
        /// The delay-polling loops read only DisplayCommand and Progress from this, so Command may
        /// be null there.
        /// </summary>
        public State(SynchronizationContext context, IProgress<ProgressReport> progress, byte[] command, string displayCommand, SendOrPostCallback callback)
        {
            Context = context;
            Progress = progress;
            Command = command;
            DisplayCommand = displayCommand;
            Callback = callback;
        }
    }
}
