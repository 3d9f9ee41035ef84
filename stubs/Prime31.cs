// Stand-in for the platform's in-app billing service (the namespace that GameController imports):
// it answers every purchase unpaid; only a test's own call to AnswerPaid makes it answer paid.
using System;

namespace Prime31
{
    public static class BillingService
    {
        static bool ready, paid;

        public static void Init() { ready = true; }
        public static void AnswerPaid(bool value) { paid = value; }
        public static void Purchase(string productId, Action<bool> done) { done(ready && paid); }
    }
}
