/*
 * Ordered set of onboarding pages, each with a shown flag. AddPage appends a page type as not
 * shown. GetNextPageType hands out the first unshown page, marks it shown and reports its 1-based
 * position. IsLastOne turns true once every page has been handed out.
 */
using System.Collections.Generic;
using System.Linq;
using static CleanMyPC.Onboarding.Service.Models.OnboardingPageType;

namespace CleanMyPC.Onboarding.Service.Models
{
    public class OnboardingPagesSet
    {
        #region Members

        /// <summary>
        /// Key is the page type, value is whether it has been handed out; the service relies on
        /// enumeration following the order of AddPage calls.
        /// </summary>
        private readonly Dictionary<OnboardingPageType, bool> pagesQueue;

        #endregion

        #region Constructors & Destructors

        public OnboardingPagesSet()
        {
            pagesQueue = new Dictionary<OnboardingPageType, bool>();
        }

        #endregion

        #region Properties

        public int PagesCount => pagesQueue.Count;

        /// <summary>
        /// Also true for an empty set; read right after GetNextPageType, it means the page just
        /// returned was the final one.
        /// </summary>
        public bool IsLastOne => pagesQueue.All(item => item.Value);

        #endregion

        #region Methods

        public OnboardingPageType GetNextPageType(out int indexOfPage)
        {
            var index = 0;

            foreach (var page in pagesQueue)
            {
                index++;

                if (!page.Value)
                {
                    // The dictionary is written during enumeration, but the method returns at once
                    // without advancing the enumerator.
                    pagesQueue[page.Key] = true;
                    // With Welcome, MyComputer, Autorun and Subscription queued and Welcome
                    // already shown, this returns MyComputer with index 2.
                    indexOfPage = index;

                    return page.Key;
                }
            }

            // Reached when every page is shown or none were added.
            indexOfPage = -1;

            return None;
        }

        public void AddPage(OnboardingPageType page)
        {
            // Dictionary.Add throws on a duplicate key, so each page type can be queued at most
            // once.
            pagesQueue.Add(page, false);
        }

        #endregion
    }
}
