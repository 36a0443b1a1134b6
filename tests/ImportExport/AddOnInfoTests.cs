/*
 * Checks how AddOnInfo round-trips through SerializationManager's XML string methods and which
 * properties the serializer leaves out. It also checks which property changes raise
 * PropertyChanged and how the palette and zip file name follow from the type and the name. Each
 * fact builds a fresh record, so no state is shared between facts.
 */
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Managers;
using RemoteDesktopManager.AddOn;
using Xunit;

namespace Daldevel.Tests.ImportExport;

public class AddOnInfoTests
{
    [Fact]
    public void AnAddOnWrittenToXmlAndReadBackIsEqual()
    {
        var addOn = new AddOnInfo
        {
            AddOnID = Guid.NewGuid(), Name = "My Tool", Author = "Someone", AutoInstall = false, IsEnterpriseOnly = true,
            LanguageID = "FR", LastVersion = "2.1", LastVersionDate = new DateTime(2026, 3, 4), Type = AddOnInfo.AddOnType.VpnAddOn,
            VersionStatus = AddOnInfo.AddOnVersionStatus.Updated, IsIntegrated = true, OwnerID = Guid.NewGuid(), InstalledVersion = "1.0",
        };
        // Writing the record that was read back must give the same XML, which catches any property
        // that is written but not read, or read but not written.
        var xml = SerializationManager.SaveObjectToString(addOn);

        var read = SerializationManager.LoadObjectFromString<AddOnInfo>(xml);

        // Every value written reads back the same, so the record writes the same XML again.
        Assert.Equal(xml, SerializationManager.SaveObjectToString(read));
        // The Guid, date and flag are compared directly, because matching XML alone would not show
        // that their values parsed back correctly.
        Assert.Equal((addOn.AddOnID, addOn.LastVersionDate, addOn.IsIntegrated), (read.AddOnID, read.LastVersionDate, read.IsIntegrated));
        // Ignored by the attributes: never written, so read back at their start values.
        Assert.Equal(Guid.Empty, read.OwnerID);
        Assert.Equal(string.Empty, read.InstalledVersion);
    }

    [Fact]
    public void DefaultValuesAreLeftOutAndReadBack()
    {
        // LanguageID is set to EN yet left out of the XML, and it still reads back as EN, so EN
        // acts as its default: dropped on write and restored on read.
        var xml = SerializationManager.SaveObjectToString(new AddOnInfo { LanguageID = "EN" });
        Assert.DoesNotContain("<Name", xml);
        Assert.DoesNotContain("<AutoInstall", xml);
        Assert.DoesNotContain("<LanguageID", xml);
        Assert.Equal("EN", SerializationManager.LoadObjectFromString<AddOnInfo>(xml).LanguageID);

        // An empty string differs from that default, so it is written out as an empty element.
        Assert.Contains("<LanguageID />", SerializationManager.SaveObjectToString(new AddOnInfo { LanguageID = "" }));
    }

    [Fact]
    public void ChangesAreNotifiedUnderTheirNames()
    {
        var addOn = new AddOnInfo();
        var names = new List<string>();
        addOn.PropertyChanged += (_, e) => names.Add(e.PropertyName);

        addOn.Name = "x";
        addOn.IsEnterpriseOnly = true;
        // Setting IsIntegrated raises no notification, so the list holds only the first two names.
        addOn.IsIntegrated = true;

        Assert.Equal(new[] { "Name", "IsEnterpriseOnly" }, names);
    }

    [Fact]
    public void PaletteAndFileNameFollowTypeAndName()
    {
        var addOn = new AddOnInfo { Name = " My Tool " };
        Assert.Equal(ImagePaletteType.Icons48, addOn.ImagePaletteType);
        // The name is trimmed and its inner space becomes an underscore: " My Tool " gives
        // My_Tool.zip.
        Assert.Equal("My_Tool.zip", addOn.TrackPageView);

        addOn.Type = AddOnInfo.AddOnType.VpnAddOn;
        // Switching the type to VpnAddOn moves the palette from Icons48 to Icons51, and the
        // interface cast checks that callers using ISvgNameAndImagePaletteType see the same value.
        Assert.Equal(ImagePaletteType.Icons51, ((ISvgNameAndImagePaletteType)addOn).ImagePaletteType);
    }
}
