/*
 * Records whether a closeable promo was dismissed by storing a per-promo flag in the user settings
 * dictionary, keyed by Id, while subclasses hold the in-memory IsShowPromoContent value. Show and
 * Close update both the stored flag and that in-memory value, and the default CanShowPromoContent
 * is simply the inverse of the in-memory value.
 */
using CleanMyPC.Promo.Models.AvailabilityRules;
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Promo.Models.ContentBags;
using Alvario.Infrastructure.Collections;
using System;
using Alvario.Infrastructure;

namespace CleanMyPC.Promo.Models
{
  public abstract class CloseablePromoModel : PromoModel
  {
    protected CloseablePromoModel(string id,
                                  IAvailabilityRule availabilityRule,
                                  ContentBag iconResourceUri,
                                  ContentBag titleResourceKey,
                                  ContentBag contentResourceKey,
                                  FormattableString ctaContent,
                                  CategoryAnalytics categoryAnalytics,
                                  IUserSettings userSettings)
        : base(availabilityRule, iconResourceUri, titleResourceKey, contentResourceKey, ctaContent, categoryAnalytics)
    {
      // Both are assigned here so that subclass constructors calling GetClosedStatus or
      // SetClosedStatus already have the settings and Id available.
      UserSettings = userSettings;
      Id = id;
    }

    public override bool CanShowPromoContent => !IsShowPromoContent;

    protected IUserSettings UserSettings { get; }

    public virtual void Show(object parameter)
    {
      this.SetClosedStatus(false);
      IsShowPromoContent = true;
    }

    public virtual void Close(object parameter)
    {
      this.SetClosedStatus(true);
      IsShowPromoContent = false;
    }

    /// <summary>
    /// A missing dictionary and a missing key both read as not closed, so a promo with no stored
    /// entry starts open.
    /// </summary>
    protected bool GetClosedStatus()
    {
      if (this.UserSettings.CloseablePromosClosedStatus != null)
      {
        if (this.UserSettings.CloseablePromosClosedStatus.ContainsKey(Id))
        {
          return this.UserSettings.CloseablePromosClosedStatus[Id];
        }
      }

      return false;
    }

    protected void SetClosedStatus(bool status)
    {
      // The dictionary is created on the first write, and any existing entry for the same Id is
      // overwritten.
      if (UserSettings.CloseablePromosClosedStatus == null)
      {
        UserSettings.CloseablePromosClosedStatus = new XmlSerializableDictionary<string, bool>();
      }

      UserSettings.CloseablePromosClosedStatus[Id] = status;
    }

    /// <summary>
    /// Only a boxed true yields true; null, false or any non-bool value yields false.
    /// </summary>
    protected bool ConverToBoolean(object parameter)
    {
      return parameter is bool b && b;
    }
  }
}
