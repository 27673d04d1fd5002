/*
 * Data holders for dashboard figures: order counts as long and revenue as decimal over today, week
 * and month, an order-status summary, and revenue grouped into monthly entries.
 */
using System.Collections.Generic;

namespace LorbeBex.DAL
{
    public class DAL_GetDashboard
    {
        public long TodayOrders { get; set; }
        public decimal TodayRevenue { get; set; }
        public long TodayCancelled { get; set; }
        public long WeeklyOrders { get; set; }
        public decimal WeeklyRevenue { get; set; }
        public long WeeklyCancelled { get; set; }
        public long MonthlyOrders { get; set; }
        public decimal MonthlyRevenue { get; set; }
        public long MonthlyCancelled { get; set; }        
    }

    public class DAL_GetOrdersSummaryResp
    {
        public long NewOrder { get; set; }
        public long Preparing { get; set; }
        public long TodayCompleted { get; set; }
        public long TodayCancelled { get; set; }
        public long WeeklyCompleted { get; set; }
        public long WeeklyCancelled { get; set; }
        public long MonthlyCompleted { get; set; }
        public long MonthlyCancelled { get; set; }
    }

    /// <summary>
    /// Holds three long totals alongside a list of Month entries; the list is null until assigned,
    /// and its order is whatever the code filling it gives.
    /// </summary>
    public class DAL_GetRevenueResp
    {
        public long TotalDineIn { get; set; }
        public long TotalTakeaways { get; set; }
        public long TotalOnline { get; set; }
        public List<Month> Months {get; set; }
    }
    /// <summary>
    /// Pairs a month label, held as text, with a decimal revenue.
    /// </summary>
    public class Month
    {
        public string MonthName { get; set; }
        public decimal Revenue { get; set; }
    }
}
