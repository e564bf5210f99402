/*
 * Loads a rule from the JSON test data and checks its lookups, its filtering of scripts by caller
 * level, its extraction of data groups and its building of entities from HTML. Every test calls
 * Load for a fresh copy, because some tests change the rule's type or cached lists and these
 * changes must not reach other tests.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obremex.Gather.Model;
using Xunit;

namespace Backend.Tests
{
    public class RuleTests
    {
        public static Rule Load()
        {
            // Reads Data/rule.json beside the test assembly, so the file must be copied into the
            // output directory; each call deserializes a new Rule.
            return JsonConvert.DeserializeObject<Rule>(File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "rule.json")));
        }

        [Fact]
        public void LooksUpPatternsBranchPagesAndHeader()
        {
            Rule rule = Load();
            Assert.Equal(new[] { "P1", "P3" }, rule.getPatternsFromCache(0).Select(p => p.Number));
            Assert.Equal(new[] { "P1", "P2" }, rule.getPatternsFromCache(1, "SiteName").Select(p => p.Number));
            Assert.Equal(new[] { "P3" }, rule.getPatternsFromCache(1, "Image", "Page").Select(p => p.Number));
            // Empty strings stand in for the parts that are not matched on; a combination that
            // matches nothing gives null rather than throwing.
            Assert.Equal("P3", rule.getPatternFromCache("", "Page", "P3").Number);
            Assert.Equal("P1", rule.getPatternFromCache("SiteName", "", "").Number);
            Assert.Null(rule.getPatternFromCache("Image", "Url", ""));
            Assert.Equal("x", rule.getPattern("P2").Pattern);
            Assert.Null(rule.getPattern("none"));
            Assert.Equal("B1", rule.getBranchPageFromCache("B1").Number);
            Assert.Null(rule.getBranchPageFromCache("B2"));
            Assert.Equal("gb2312", rule.getRequestHeaderFromCache().Charset);
        }

        [Fact]
        public void ScriptsLoseSectionsAboveTheCallersLevel()
        {
            Rule rule = Load();
            // At level 0 the text between the vip1 markers goes along with the markers, leaving
            // "a\n\nc\n\n". Level 1 keeps that section but drops the vip2 one, and it also returns
            // a second script "v".
            Assert.Equal(new[] { "a\n\nc\n\n" }, rule.getScriptsFromCache(0).Select(s => s.SourceCode));
            Assert.Equal(new[] { "a\n#vip1_begin\nb\n#vip1_end\nc\n\n", "v" }, rule.getScriptsFromCache(1).Select(s => s.SourceCode));
            // At level 2 the first script comes back exactly as cached; the next line shows that
            // this source really holds a vip2 section.
            Assert.Equal(rule.cacheListScript[0].SourceCode, rule.getScriptsFromCache(2, "export").Single().SourceCode);
            Assert.Contains("#vip2_begin", rule.cacheListScript[0].SourceCode);

            // With type "CSharp" the markers are "//vip1_begin" and "//vip1_end", so "#" markers
            // stay as plain text. In the example only " b" is removed, giving "a #vip1_begin
            // c#vip1_end".
            rule.Type = "CSharp";
            rule.cacheListScript[0].SourceCode = "a//vip1_begin b//vip1_end #vip1_begin c#vip1_end";
            Assert.Equal("a #vip1_begin c#vip1_end", rule.getScriptsFromCache(0, "export").Single().SourceCode);
        }

        [Fact]
        public void DataGroupsByRangeJsonAndCount()
        {
            Rule rule = Load();
            // Groups come from different inputs. G1 comes from the content, where the empty item
            // is skipped. G2 comes from the URL query, G3 from the page and G5 is a count. G4 and
            // G6 are missing at level 1.
            Hashtable html = rule.detach_data_groups(1, "http://site/a?id=42", "<li>a</li><li></li><li>b</li>", "<p>page</p>", "");
            Assert.Equal(new[] { "a", "b" }, (List<string>)html["G1"]);
            Assert.Equal(new[] { "42" }, (List<string>)html["G2"]);
            Assert.Equal(new[] { "page" }, (List<string>)html["G3"]);
            Assert.False(html.ContainsKey("G4"));
            Assert.Equal(0, html["G5"]);
            Assert.False(html.ContainsKey("G6"));

            string json = "{\"items\":[{\"n\":1},{\"n\":2},{\"n\":3}],\"total\":7}";
            // "G1,G3" leaves those groups out, and the cap of 2 keeps 2 of the 3 JSON items. G5
            // then reads 2, not the total of 7 that the uncapped call reads. G6 now appears at
            // level 2.
            Hashtable capped = rule.detach_data_groups(2, "", json, "", "G1,G3", 2);
            Assert.Equal(2, ((JArray)capped["G4"]).Count);
            Assert.Equal(2, capped["G5"]);
            Assert.False(capped.ContainsKey("G1") || capped.ContainsKey("G3"));
            Assert.True(capped.ContainsKey("G6"));

            Assert.Equal(7, rule.detach_data_groups(0, "", json, "", "")["G5"]);
            // JSON without the "items" array gives no G4 entry at all.
            Assert.False(rule.detach_data_groups(0, "", "{\"other\":[]}", "", "").ContainsKey("G4"));
        }

        [Fact]
        public void ValuesGoThroughScriptReplaceDefaultAndSelection()
        {
            Rule rule = Load();
            // Name becomes "ES" and each image source gets the "img/" prefix. The empty tag yields
            // the default "none". DownloadKey joins the download fields with a comma.
            Entity e = rule.detach_value("<b>yes</b><b>no</b> <img src=\"1.jpg\"><img src=\"2.jpg\"><i></i>");
            Assert.Equal(new[] { "ES" }, e.GetValues("Name"));
            Assert.Equal(new[] { "img/1.jpg", "img/2.jpg" }, e.GetValues("Url"));
            Assert.Equal(new[] { "none" }, e.GetValues("Tag"));
            Assert.Equal("Url,Tag", e.DownloadKey);

            // With no value patterns left, detach_value returns null rather than an empty entity.
            rule.cacheListRegexPatternDetachValue.Clear();
            Assert.Null(rule.detach_value("<b>x</b>"));
        }
    }
}
