/*
 * An exception that carries a portal's ServiceStatus, both in its message text and in the
 * read-only Status property.
 */
using ZendaVo.API.ServiceModel.Enumerations;
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts {
    public class PortalSuspendedException:Exception {
        public PortalSuspendedException(ServiceStatus status):base($"The status of this portal is {status}.") {
            Status = status;
        }

        public ServiceStatus Status { get; private set; }
    }
}
