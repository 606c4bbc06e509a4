/*
 * Event data carrying a CActivation and the EActivationAction applied to it; both are set once in
 * the constructor and only readable afterwards.
 */
using System;

namespace galvadex.Client
{
    public class ActivationsChangedEventArgs : EventArgs
    {
        public ActivationsChangedEventArgs(EActivationAction eAction, CActivation oAct)
        {
            _activation = oAct;
            _action = eAction;
        }

        public CActivation activation => _activation;

        public EActivationAction action => _action;

        private CActivation _activation;

        private EActivationAction _action;
    }
}
