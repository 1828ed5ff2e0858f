// Stand-ins for outside services that are not rebuilt: ads, the rating dialog, locale, a sample library and the app store.
using System;
using System.Globalization;
using UnityEngine;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        public static void Create() { }

        public static void setAutoCacheAds(bool autoCacheAds) { }
    }
}

namespace EasyMobile
{
    public static class MobileNativeRatingRequest
    {
        public static bool CanRequestRating() => true;

        public static void RequestRating() => Debug.Log("Rating dialog requested");
    }
}

public static class PreciseLocale
{
    // Two-letter region of the current culture, or null when it has none.
    public static string GetRegion()
    {
        var culture = CultureInfo.CurrentCulture;
        if (culture.IsNeutralCulture || culture.Name.Length == 0) return null;
        try
        {
            return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
}

namespace SampleClassLibrary
{
    internal static class SamplePlaceholder { }
}

namespace Billing
{
    public static class AppStore
    {
        static bool answerPaid;

        public static void AnswerPaidForTests(bool paid) => answerPaid = paid;

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            Debug.Log("Purchase requested: " + productId);
            onResult?.Invoke(productId, answerPaid);
        }
    }
}
