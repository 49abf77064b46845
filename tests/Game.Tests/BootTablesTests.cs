/*
 * Writes small settings tables into a copy of the shipped data and checks how CSVReader and
 * WeaponDefine read them.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The settings tables that the boot loads.</summary>
    public class BootTablesTests : EngineTest
    {
        [Fact]
        public void CSVReader_ReadsTypedCellsPastTheHeader()
        {
            // The header and the blank line are skipped, leaving two rows; the quoted cell keeps
            // its comma, and row 8's empty cells read as zero.
            WriteData("Configer/Test.csv", "id,name,rate\n7,\"a, b\",2.5\n\n8,,\n");
            var csv = new CSVReader("Configer/Test.csv", false);
            Assert.Equal(2, csv.getRowCount());
            Assert.Equal(7, csv.getInt(0, 0));
            Assert.Equal("a, b", csv.getString(0, 1));
            Assert.Equal(2.5f, csv.getFloat(0, 2));
            Assert.Equal(0f, csv.getFloat(1, 2));
            // Column 5 is past the three columns and reads as 0, while text in an int column
            // throws.
            Assert.Equal(0, csv.getInt(1, 5));
            Assert.Throws<FormatException>(() => csv.getInt(0, 1));
        }

        [Fact]
        public void WeaponDefine_SkipsARowWithoutItsPrefabAndFailsOnADuplicateId()
        {
            // Row 2 names a prefab that is not there, so id 2 gets no entry; the crazy column
            // becomes crazyMode.
            WriteData("Configer/WeaponSetting.csv", "id,bundle,prefab,interval,speed,fire,hit,crazy\n1,Gun,gun_1,0.3,8,f1,h1,0\n2,Gun,gun_missing,0.3,8,f2,h2,0\n3,Gun,gun_3,0.2,10,f3,h3,1\n");
            WeaponDefine.load();
            Assert.Equal("gun_1", WeaponDefine.getWeaponInfo(1).gunObj.name);
            Assert.Null(WeaponDefine.getWeaponInfo(2));
            Assert.Equal(1, WeaponDefine.getWeaponInfo(3).crazyMode);

            WriteData("Configer/WeaponSetting.csv", "id,bundle,prefab,interval,speed,fire,hit,crazy\n1,Gun,gun_1,0.3,8,f1,h1,0\n1,Gun,gun_2,0.3,8,f2,h2,0\n");
            Assert.Throws<ArgumentException>(() => WeaponDefine.load());
        }
    }
}
