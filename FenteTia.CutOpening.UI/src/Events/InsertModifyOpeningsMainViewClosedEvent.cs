/*
 * Prism event without payload; DynamicSectionBoxController force-resets the section box on it.
 */
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  public class InsertModifyOpeningsMainViewClosedEvent : PubSubEvent
  {
  }
}
