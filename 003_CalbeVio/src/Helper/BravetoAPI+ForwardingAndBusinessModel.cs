/*
 * Model carrying the list of forwarding treatments sent by the API.
 */
using System.Collections.Generic;

namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class ForwardingAndBusinessModel
        {
            public List<Treatment> forwardingTreatments { get; set; }
        }
    }
}
