using System.Linq;
using Microsoft.Practices.Prism.Regions;
using Transitionals.Controls;

namespace MisaVia.Core
{
    /// <summary>
    /// Lets a TransitionElement host a region: the region's active view becomes its content.
    /// </summary>
    public class TransitionElementAdaptor : RegionAdapterBase<TransitionElement>
    {
        protected override void Adapt(IRegion region, TransitionElement regionTarget)
        {
            region.ActiveViews.CollectionChanged += (s, e) =>
            {
                regionTarget.Content = region.ActiveViews.FirstOrDefault();
            };
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }
}
