/*
 * Prism event without payload, carrying nothing beyond the notification.
 */
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  public class UpdateTreeEvent : PubSubEvent
  {
  }
}
