/*
 * Checks that MetaDataManager reads the mapping from the attributes of the Model entities. It also
 * checks that Validate accepts those entities but rejects each entity in the Faulty namespace,
 * whether checked alone or as part of a whole assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;

using ElvoVio.ORM.Base;
using ElvoVio.ORM.Tests.Faulty;
using ElvoVio.ORM.Tests.Model;
using Xunit;

namespace ElvoVio.ORM.Tests
{
    public class MetaDataManagerTests
    {
        [Fact]
        public void MetadataFollowsTheAttributes()
        {
            String autoIncrease;

            Assert.Equal("Customers", MetaDataManager.GetMappedTableName(typeof(Customer)));
            Assert.Equal(new String[] { "Id" }, MetaDataManager.GetKeyColumns(typeof(Customer)));
            // The list holds the key, then CustomerName from the ColumnMap, then ReferrerId from
            // the reference. The Exclusive Note and the SubObject Orders add no column.
            Assert.Equal(new List<String> { "Id", "CustomerName", "ReferrerId" }, MetaDataManager.GetDbColumns(typeof(Customer)));
            Assert.Equal(new List<String> { "CustomerName", "ReferrerId" }, MetaDataManager.GetColumnsExceptKey(typeof(Customer)));
            // Returns true and hands back the property name of the AutoIncrease member.
            Assert.True(MetaDataManager.GetAutoInscreaseProperty(typeof(Customer), out autoIncrease));
            Assert.Equal("Id", autoIncrease);
            Assert.Equal("Note", MetaDataManager.GetMappedTableName(typeof(Note)));
            // FieldMetaDatas is keyed by property name, and the nullable bool maps to
            // DbType.Boolean.
            Assert.Equal(DbType.Boolean, MetaDataManager.GetMetadata(typeof(Order)).FieldMetaDatas["Paid"].DbType);
        }

        [Fact]
        public void ValidateAcceptsACorrectModelAndNamesFaultyProperties()
        {
            MetaDataManager.Validate(typeof(Customer));
            MetaDataManager.Validate(typeof(Order));
            MetaDataManager.Validate(typeof(Label<int>));

            Assert.Contains("BadAuto.Id", Assert.Throws<ElvoVioException>(() => MetaDataManager.Validate(typeof(BadAuto))).Message);
            Assert.Contains("BadRef.Customer", Assert.Throws<ElvoVioException>(() => MetaDataManager.Validate(typeof(BadRef))).Message);
            Assert.Contains("Unmarked.Customer", Assert.Throws<ElvoVioException>(() => MetaDataManager.Validate(typeof(Unmarked))).Message);
        }

        [Fact]
        public void ValidateAssemblyListsEveryFaultyEntity()
        {
            // Validating the assembly throws once, with one "Validate <type> " entry for every
            // faulty entity and none for the valid ones.
            String message = Assert.Throws<ElvoVioException>(() => MetaDataManager.Validate(typeof(Customer).Assembly)).Message;

            Assert.Contains("Validate BadAuto ", message);
            Assert.Contains("Validate BadRef ", message);
            Assert.Contains("Validate Unmarked ", message);
            Assert.DoesNotContain("Validate Customer ", message);
            Assert.DoesNotContain("Validate Order ", message);
        }
    }
}
