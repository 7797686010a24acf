/*
 * Plain data record pairing a waterfall step's id, type and order with its instance.
 */
namespace Common.Waterfall
{
    public class AdWaterfallStepInfo
    {
        public string stepId;
        public AdWaterfallType type;
        public int order;

        public IAdWaterfallStep instance;
    }
}
