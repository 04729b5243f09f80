/*
 * Prism event without payload; subscribers receive no data with it.
 */
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  public class ShowElementsEvent : PubSubEvent
  {
  }
}
