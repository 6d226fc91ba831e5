/*
 * Groups the campaign and special-offer contracts. The services answer whether an offer shows for
 * an activation flag, and the view models hold display flags that Initialize sets from such a
 * flag.
 */
namespace Alvario.Infrastructure.SpecialOffer
{
    public interface IZenmeLioAnniversaryCampaignViewModel
    {
        bool IsShowCampaign { get; set; }
        void Initialize(bool isActivated);
    }
    public interface ISpecialOfferForJackService
    {
        bool IsShowSpecialOfferForJack(bool activation);
    }
    public interface ISpecialOfferForJackViewModel
    {
        bool IsShowSpecialOffer { get; set; }
        bool IsShowSpecialOfferBaner { get; set; }
        int JackDiscount { get; set; }
        void Initialize(bool activation);
    }
    public interface ISpecialOfferForLorritraService
    {

        bool IsShowSpecialOfferForLorritra(bool activation);

    }
}
