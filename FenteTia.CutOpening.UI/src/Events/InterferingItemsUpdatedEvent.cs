/*
 * Internal Prism event passing subscribers a List of interference results.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  internal class InterferingItemsUpdatedEvent : PubSubEvent<List<IInterferenceResult>>
  {
  }
}
