/*
 * Names the knob step gain lines the graph can show; GainAll is zero and shows all nine. Gain i is
 * chart series i and knob step 5 - i, so Gain1 is step +4 and Gain9 is step -4.
 */
using System.ComponentModel;

namespace IxtaVio {
    public enum ModeGains
    {
        [Description("All Knob Steps")]
        GainAll = 0,
        [Description("Knob Step +4")]
        Gain1,
        [Description("Knob Step +3")]
        Gain2,
        [Description("Knob Step +2")]
        Gain3,
        [Description("Knob Step +1")]
        Gain4,
        [Description("Knob Step 0")]
        Gain5,
        [Description("Knob Step -1")]
        Gain6,
        [Description("Knob Step -2")]
        Gain7,
        [Description("Knob Step -3")]
        Gain8,
        [Description("Knob Step -4")]
        Gain9
    }
}
