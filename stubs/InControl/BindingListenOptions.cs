// Stand-in for InControl's BindingListenOptions (InControl asset, not available here): what a listening action accepts as its new binding.
using System;

namespace InControl
{
    public class BindingListenOptions
    {
        public bool IncludeControllers = true;
        public bool IncludeUnknownControllers = false;   // kept only; every pad here is a known one
        public bool IncludeNonStandardControls = true;   // kept only; every control here is standard
        public bool IncludeMouseButtons = false;
        public bool IncludeKeys = true;
        public bool IncludeModifiersAsFirstClassKeys = false;
        public bool AllowDuplicateBindingsPerSet = false;

        // Return false to refuse the binding (listening goes on).
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
    }
}
