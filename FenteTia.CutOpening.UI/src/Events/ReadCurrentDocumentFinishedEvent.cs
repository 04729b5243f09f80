/*
 * Internal Prism event carrying interference results typed as IEnumerable, not List.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  internal class ReadCurrentDocumentFinishedEvent : PubSubEvent<IEnumerable<IInterferenceResult>>
  {
  }
}
