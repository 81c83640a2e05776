/*
 * An action tied to an ActionButton. Run disables the button's controls before the request is
 * sent. Each of the four result callbacks enables them again before running the base handling. The
 * button is therefore active again before dialogs, hooks or delegates run.
 */
using System;
using System.Collections.Generic;
using drataVio.core.caching;

namespace drataVio.core.actions
{
    public abstract class AbstractUserAction<T> : AbstractAction<T> where T : AResult
    {
        private readonly ActionButton _button;
        protected AbstractUserAction(string name, ActionButton button, HttpMethod httpMethod, Dictionary<string, Type> additionalMappings = null) : base(name, httpMethod, additionalMappings)
        {
            _button = button;
        }

        /// <summary>
        /// Uses the POST constructor of the base.
        /// </summary>
        protected AbstractUserAction(string name, ActionButton button) : base(name)
        {
            _button = button;
        }

        public override void OnHttpError(SocketConnection.HttpSocketResponse response)
        {
            _button.EnableButton();
            base.OnHttpError(response);
        }

        public override void OnJsonError(Exception exception)
        {
            _button.EnableButton();
            base.OnJsonError(exception);
        }

        public override void OnError(Response<T> response)
        {
            _button.EnableButton();
            base.OnError(response);
        }

        public override void OnSuccess(Response<T> response)
        {
            _button.EnableButton();
            base.OnSuccess(response);
        }

        /// <summary>
        /// Disabling comes first, so the controls are inactive for the whole time the request is in
        /// flight.
        /// </summary>
        public override void Run()
        {
            _button.DisableButton();
            base.Run();
        }
    }
}
