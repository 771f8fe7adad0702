// Stand-in for the app store's billing service, which is not rebuilt here: it takes no payment and
// answers every purchase unpaid. Only a test's own call can set it to paid.
namespace UnityEngine.Purchasing
{
    public static class Store
    {
        internal static bool paid;

        /// <summary>Asks the store for a product; true when it was paid for.</summary>
        public static bool Purchase(string product) => paid;
    }
}
