/*
 * Content bag that returns an empty string whether or not the app is activated.
 */
using Alvario.Common;
using Alvario.Common.ActivationContent;
using Alvario.Common.DevMate;

namespace CleanMyPC.Promo.Models.ContentBags
{
    public class EmptyContentBag : ContentBag
    {
        public EmptyContentBag() : base() { }

        public override string GetContent(bool isActivated)
        {
            return string.Empty;
        }
    }
}
