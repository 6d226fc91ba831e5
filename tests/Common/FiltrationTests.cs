using System.Text.RegularExpressions;
using Common.Filtration;
using Common.Filtration.Transformers;
using Xunit;

namespace Tests.Common
{
    public class FiltrationTests
    {
        public class Item
        {
            public string Name { get; set; }
            public long Size { get; set; }
        }

        private static bool Matches(FilterExpression filter, Item item)
        {
            return filter.IsMatch(new ObjectPropertyGetter { Container = item });
        }

        [Fact]
        public void CombinedExpression_TestsThePropertiesOfEachItem()
        {
            var big = new AmountAsLongFilterExpression
            {
                ValueKey = "Size", EtalonValue = 100, AmountFiltration = AmountAsLongFilterExpression.AmountFiltrationType.ValueGreater
            };
            var named = !new IsEmptyAsStringFilterExpression { ValueKey = "Name", TrimString = true };
            var temp = new RegExpAsStringFilterExpression { ValueKey = "Name", RegExpToMatch = new Regex("^tmp") };
            var filter = (big & named) | temp;

            Assert.True(Matches(filter, new Item { Name = "report", Size = 101 }));
            Assert.False(Matches(filter, new Item { Name = "  ", Size = 500 }));
            Assert.False(Matches(filter, new Item { Name = "report", Size = 100 }));
            Assert.True(Matches(filter, new Item { Name = "tmp1", Size = 0 }));
        }

        [Fact]
        public void Operators_FlattenLikeGroups_UndoDoubleNegation_AndXorCountsMatches()
        {
            var isA = new EqualsFilterExpression { ValueKey = "Name", EtalonValue = "a" };
            var small = new AmountAsLongFilterExpression
            {
                ValueKey = "Size", EtalonValue = 10, AmountFiltration = AmountAsLongFilterExpression.AmountFiltrationType.ValueLess
            };
            var hasName = !new IsNullFilterExpression { ValueKey = "Name" };

            Assert.Equal(3, (isA & small & hasName).ChildFilterExpressions.Count);
            Assert.Same(isA, !!isA);

            var xor = isA ^ small ^ hasName;
            Assert.True(Matches(xor, new Item { Name = "a", Size = 5 }));
            Assert.False(Matches(xor, new Item { Name = "b", Size = 5 }));
            Assert.False(Matches(xor, new Item { Name = null, Size = 50 }));
            Assert.True(Matches(xor, new Item { Name = "b", Size = 50 }));
        }
    }
}
