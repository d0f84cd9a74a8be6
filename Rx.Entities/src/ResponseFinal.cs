/*
 * Holds two separately settable lists, each null until assigned.
 */
using System.Collections.Generic;

namespace Rx.Entities
{
    public class ResponseFinal
    {
        public List<A1> FirstDataList { get; set; }
        public List<A2> SecondDataList { get; set; }
    }
}
