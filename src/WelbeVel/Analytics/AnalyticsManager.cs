/*
 * Static hooks for analytics events, purchases, user gender, birth year and screen views; every
 * method body is empty, so each call returns without recording anything.
 */
using UnityEngine.Analytics;

namespace WelbeVel.Analytics
{
    public static class AnalyticsManager
    {

        public static void CreateEvent(string Category, string Name)
        {
        }

        public static void Transaction(string productID, decimal amount, string currency)
        {
        }

        public static void SetGender(Gender gender)
        {
        }

        public static void SetUserBirthYear(int birthYear)
        {
        }

        public static void CreateScreen(string Name)
        {
        }

    }

}
