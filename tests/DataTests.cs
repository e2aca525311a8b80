/*
 * These tests read the embedded XML data set and check that its tables agree with one another. The
 * first test checks that the four tables each have rows and every expected column, that ingredient
 * and effect IDs equal their row positions, and that each ingredient's effect names match the
 * effect table. The second test rebuilds every qualifying ingredient pair and triple from the
 * ingredient table. It then requires the combo tables to list exactly those, in the same order,
 * with matching names, shared effects and counts. Each test calls Load itself, so no data set is
 * shared between them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Skyrim_Alchemy_By_Belnoto.Tests
{
    /// <summary>
    /// Reads the data as Window_Loaded does: the resource embedded in the program's assembly,
    /// loaded by name so that no WPF type is touched.
    /// </summary>
    public class DataTests
    {
        static DataSet Load()
        {
            DataSet data = new DataSet();
            data.ReadXml(Assembly.Load("Alchemy").GetManifestResourceStream("Skyrim_Alchemy_By_Belnoto.TES5data2.2.xml"));
            return data;
        }

        /// <summary>
        /// Every "#" in the name is replaced by 1 to count, so ("Effect#Cn", 2) gives Effect1Cn and
        /// Effect2Cn.
        /// </summary>
        static string[] Numbered(string name, int count)
        {
            return Enumerable.Range(1, count).Select(k => name.Replace("#", k.ToString())).ToArray();
        }

        [Fact]
        public void StartReadsFourTablesWithEveryColumnAndPositionalIDs()
        {
            DataSet data = Load();
            // combo2 rows carry four effect slots and combo3 rows carry five, for pairs and
            // triples of ingredients.
            var columns = new Dictionary<string, string[]>
            {
                ["Ingredient"] = new[] { "ID", "NameCn", "nameEn", "ConsoleID" }.Concat(Numbered("Effect#Cn", 4)).Concat(Numbered("Effect#En", 4)).Concat(Numbered("Effect#ID", 4)).ToArray(),
                ["Effect"] = new[] { "ID", "EffectCn", "EffectIsGood" },
                ["combo2"] = new[] { "Index", "ENum", "GoodENum", "BadENum" }.Concat(Numbered("ID#", 2)).Concat(Numbered("Name#", 2)).Concat(Numbered("Effect#", 4)).Concat(Numbered("EID#", 4)).ToArray(),
                ["combo3"] = new[] { "Index", "ENum", "GoodENum", "BadENum" }.Concat(Numbered("ID#", 3)).Concat(Numbered("Name#", 3)).Concat(Numbered("Effect#", 5)).Concat(Numbered("EID#", 5)).ToArray(),
            };
            foreach (var table in columns)
            {
                Assert.NotEmpty(data.Tables[table.Key].Rows);
                foreach (string column in table.Value)
                    Assert.True(data.Tables[table.Key].Columns.Contains(column), table.Key + "." + column);
            }

            DataTable ingredients = data.Tables["Ingredient"], effects = data.Tables["Effect"];
            // Row k must hold ID k + 1, which is what lets later lookups use Rows[ID - 1] instead
            // of a search.
            foreach (DataTable table in new[] { ingredients, effects })
                for (int row = 0; row < table.Rows.Count; row++)
                    Assert.Equal(row + 1, Convert.ToInt32(table.Rows[row]["ID"]));
            foreach (DataRow ingredient in ingredients.Rows)
                for (int k = 1; k <= 4; k++)
                {
                    DataRow effect = effects.Rows[Convert.ToInt32(ingredient["Effect" + k + "ID"]) - 1];
                    Assert.Equal(effect["EffectCn"], ingredient["Effect" + k + "Cn"]);
                }
        }

        [Fact]
        public void CombosListTheSharedEffectsOfEveryPairAndOfEveryTripleThatAddsToItsPairs()
        {
            DataSet data = Load();
            DataTable ingredients = data.Tables["Ingredient"], effects = data.Tables["Effect"];
            // Maps a 1-based ingredient ID to the IDs in its four effect columns.
            Func<int, int[]> effectsOf = id => Enumerable.Range(1, 4).Select(k => Convert.ToInt32(ingredients.Rows[id - 1]["Effect" + k + "ID"])).ToArray();
            // Keeps each effect ID that appears at least twice among the given ingredients, sorted
            // ascending.
            Func<int[], int[]> shared = ids => ids.SelectMany(effectsOf).GroupBy(e => e).Where(g => g.Count() >= 2).Select(g => g.Key).OrderBy(e => e).ToArray();
            int count = ingredients.Rows.Count;
            // Only a < b is produced, so each pair appears once; with count 3 this gives (1,2),
            // (1,3), (2,3).
            var pairs = from a in Enumerable.Range(1, count) from b in Enumerable.Range(a + 1, count - a) select new[] { a, b };
            var triples = from p in pairs from c in Enumerable.Range(p[1] + 1, count - p[1]) select new[] { p[0], p[1], c };

            var expected2 = pairs.Where(p => shared(p).Length > 0);
            // A triple counts only when it shares strictly more effects than each of its three
            // pairs, so no single ingredient in it adds nothing.
            var expected3 = triples.Where(t => new[] { new[] { t[0], t[1] }, new[] { t[0], t[2] }, new[] { t[1], t[2] } }.All(p => shared(t).Length > shared(p).Length));
            foreach (var (table, size, slots, expected) in new[] { ("combo2", 2, 4, expected2), ("combo3", 3, 5, expected3) })
            {
                DataRowCollection rows = data.Tables[table].Rows;
                // Rows are compared as "a,b" strings in enumeration order, so the combo table must
                // list exactly the expected sets in that same order.
                Assert.Equal(expected.Select(ids => string.Join(",", ids)), rows.Cast<DataRow>().Select(r => string.Join(",", Numbered("ID#", size).Select(c => r[c]))));
                for (int row = 0; row < rows.Count; row++)
                {
                    DataRow combo = rows[row];
                    int[] ids = Numbered("ID#", size).Select(c => Convert.ToInt32(combo[c])).ToArray();
                    int[] want = shared(ids);
                    Assert.Equal(row + 1, Convert.ToInt32(combo["Index"]));
                    Assert.Equal(ids.Select(id => ingredients.Rows[id - 1]["NameCn"]), Numbered("Name#", size).Select(c => combo[c]));
                    // Unused effect slots hold DBNull and are skipped; the sorted IDs in the
                    // filled slots must equal the shared set.
                    string[] filled = Numbered("EID#", slots).Where(c => !Convert.IsDBNull(combo[c])).ToArray();
                    Assert.Equal(want, filled.Select(c => Convert.ToInt32(combo[c])).OrderBy(e => e));
                    // Each EIDn slot's name lives in the matching Effectn column.
                    foreach (string c in filled)
                        Assert.Equal(effects.Rows[Convert.ToInt32(combo[c]) - 1]["EffectCn"], combo[c.Replace("EID", "Effect")]);
                    // An effect counts as good when EffectIsGood is 1, and every other shared
                    // effect is counted toward BadENum.
                    int good = want.Count(e => Convert.ToInt32(effects.Rows[e - 1]["EffectIsGood"]) == 1);
                    Assert.Equal(new[] { want.Length, good, want.Length - good }, new[] { "ENum", "GoodENum", "BadENum" }.Select(c => Convert.ToInt32(combo[c])));
                }
            }
        }
    }
}
