/*
 * Immutable position of a page in the onboarding sequence: the total page count, the 1-based index
 * of the current page, and whether it is the final page.
 */
namespace CleanMyPC.Onboarding.Service.Models
{
    public class PagePosition
    {
        public PagePosition(int totalPages, int currentPage, bool isLastOne)
        {
            TotalPages = totalPages;
            CurrentPage = currentPage;
            IsLastOne = isLastOne;
        }

        public int TotalPages { get; }
        public int CurrentPage { get; }

        public bool IsLastOne { get; }
    }
}
