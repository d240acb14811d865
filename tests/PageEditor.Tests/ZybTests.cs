/*
 * Tests zybBFOrm. Each item on the ZYB page holds a table and column name or literal text, and
 * GetZybModuleResultValueSet turns these into a RealValue per item, translating codes into names
 * through wz_zdb. Setup writes the rows a test needs, prefixing ids and names with "c" plus a new
 * number so tests do not see each other's data.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace PageEditor.Tests
{
    public class ZybTests
    {
        private readonly zybBFOrm _zyb = new zybBFOrm();

        /// <summary>A ZYB page whose items read the registration's data, and the codes they name.</summary>
        private static (int Reg, string Prefix) Setup(string harmfulfactors)
        {
            int reg = Db.NewNumber();
            string p = "c" + reg;
            string page = Db.NewId();
            Db.Exec($"insert into q_page (id, name, state, code) values ('{page}', 'zyb', 1, 'ZYB')");
            // Values cover kh_client_zyb columns, a zyb_zys column, fixed text and an empty value.
            foreach (var (id, value) in new[] { ("years", "kh_client_zyb.workyears"), ("type", "kh_client_zyb.workertype"),
                ("factors", "kh_client_zyb.harmfulfactors"), ("table", "zyb_zys.table"), ("fixed", "固定文字"), ("empty", "") })
                Db.Exec($"insert into q_item (id, pageid, name, state, value) values ('{p}{id}', '{page}', '{id}', 1, '{value}')");
            Db.Exec($"insert into wz_zdb values ('{p}1', 10001, '电焊工{p}'), ('{p}2', 10002, '一车间{p}'), ('{p}3', 10003, '制造业'), " +
                $"('{p}A', 10004, '噪声{p}'), ('{p}B', 10004, '粉尘{p}')");
            if (harmfulfactors != null)
                Db.Exec($"insert into kh_client_zyb values ({reg}, '5', '3', '{p}1', '{p}2', '{p}3', '{harmfulfactors.Replace("p", p)}')");
            return (reg, p);
        }

        private static string RealValue(DataTable dt, string id) =>
            dt.Select($"id = '{id}'").Single()["RealValue"].ToString();

        [Fact]
        public void ValueSetTranslatesTheRegistrationsCodes()
        {
            var (reg, p) = Setup("pA;pB;");
            DataTable zybType = null, factors = null;
            DataTable dt = _zyb.GetZybModuleResultValueSet(reg, ref zybType, ref factors);
            Assert.Equal("5", RealValue(dt, p + "years"));
            Assert.Equal("电焊工" + p, RealValue(dt, p + "type"));
            // The two codes become their names joined by a comma. The trailing semicolon adds no
            // empty entry.
            Assert.Equal($"噪声{p},粉尘{p}", RealValue(dt, p + "factors"));
            // The zyb_zys item reads nothing here, while fixed text and an empty value pass
            // through unchanged.
            Assert.Equal("", RealValue(dt, p + "table"));
            Assert.Equal("固定文字", RealValue(dt, p + "fixed"));
            Assert.Equal("", RealValue(dt, p + "empty"));
            Assert.Equal("一车间" + p, zybType.Rows[0]["workshop"]);
            Assert.Contains(factors.Rows.Cast<DataRow>(), r => r["NAME"].ToString() == "粉尘" + p);
        }

        [Fact]
        public void ValueSetWithOneFactorOrNoRegistrationRow()
        {
            var (reg, p) = Setup("pB");
            DataTable zybType = null, factors = null;
            Assert.Equal("粉尘" + p, RealValue(_zyb.GetZybModuleResultValueSet(reg, ref zybType, ref factors), p + "factors"));

            var (none, q) = Setup(null);
            DataTable dt = _zyb.GetZybModuleResultValueSet(none, ref zybType, ref factors);
            // With no kh_client_zyb row, zybType is empty and items reading the registration give
            // "". Fixed text is still filled.
            Assert.Equal(0, zybType.Rows.Count);
            Assert.Equal("", RealValue(dt, q + "type"));
            Assert.Equal("", RealValue(dt, q + "factors"));
            Assert.Equal("固定文字", RealValue(dt, q + "fixed"));
        }

        [Fact]
        public void CodeListsAndSingleValues()
        {
            var (reg, p) = Setup(null);
            Assert.Contains("一车间" + p, _zyb.GetZyb_ZdbList("workShop"));
            Assert.Contains("电焊工" + p, _zyb.GetZyb_ZdbList("workerType"));
            Assert.DoesNotContain("电焊工" + p, _zyb.GetZyb_ZdbList("workShop"));
            // The key matches only with its case, so "workshop" finds nothing.
            Assert.Empty(_zyb.GetZyb_ZdbList("workshop"));

            Db.Exec($"insert into kh_group values ({reg}, '团检{p}'); insert into kh_reg_group values ({reg}, {reg})");
            Assert.Equal("团检" + p, _zyb.GetStringValue($" select get_currentGroup_Name(get_currentgroup_id({reg})) from dual"));
            // A query returning no row gives an empty string.
            Assert.Equal("", _zyb.GetStringValue($"select name from wz_zdb where wz_zdb_id = 'none{p}'"));
        }
    }
}
