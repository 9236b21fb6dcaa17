// Stand-in for the Welririx platform: the billing module's account interface.
namespace Welririx.Billing
{
    /// <summary>A billing account, as named in conditions (<c>Add&lt;IAccount&gt;(x =&gt; x.IsSuspended == true)</c>).</summary>
    public interface IAccount
    {
        bool IsPreselectedForBillRun { get; }
        bool IsSuspended { get; }
        bool HasCredits { get; }
        bool IsArranged { get; }
    }
}
