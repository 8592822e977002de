using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace PriveLio.Store
{
    /// <summary>A named promotion period, from the start day to the end day, both included.</summary>
    public class PromotionPlan
    {
        public string name;
        public DateTime start;
        public DateTime end;

        public bool IsActive
        {
            get { return DateTime.Today >= start && DateTime.Today <= end; }
        }
    }

    /// <summary>
    /// The promotion schedule from Resources/PromotionSchedule.json; CurrentPlan is the period
    /// that today falls in, or null.
    /// </summary>
    public static class PromotionPlanner
    {
        private static PromotionPlan[] plans = new PromotionPlan[0];

        public static PromotionPlan CurrentPlan
        {
            get { return plans.FirstOrDefault(plan => plan.IsActive); }
        }

        public static void LoadSchedules(Action<bool> callback)
        {
            TextAsset asset = Resources.Load<TextAsset>("PromotionSchedule");
            if (asset != null)
            {
                plans = JsonSerializer.Deserialize<PromotionPlan[]>(asset.text, new JsonSerializerOptions { IncludeFields = true });
            }
            callback(asset != null);
        }
    }
}
