/*
 * Prism event without payload; subscribers get only the notification.
 */
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  public class ClearVisibleElementEvent : PubSubEvent
  {
  }
}
