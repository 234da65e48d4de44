using App.Core;
using AngryBirdsScoreSaver.Presenters;
using Xunit;

namespace AngryBirdsScoreSaver.Tests
{
    public class DevicePresenterTests
    {
        /// <summary>
        /// The first row gives an iPhone product type yet expects an iPad, so the model number must
        /// win over the product type. "XX000" is a model number no range holds, so the product type
        /// and colour decide.
        /// </summary>
        [Theory]
        // By model number, in the order of its ranges; the product type is not read.
        [InlineData("iPhone3,1", "MB292", "white", DeviceKind.IPad)]
        [InlineData(null, "MC603", null, DeviceKind.IPhone4Black)]
        [InlineData(null, "MNNM2", null, DeviceKind.Watch2LargeCellular)]
        // By product type and colour, where the model number is missing or unknown.
        [InlineData("iPad2,1", "XX000", "white", DeviceKind.IPad2)]
        [InlineData("iPad2,1", null, "black", DeviceKind.IPad2Black)]
        [InlineData("iPad4,1", null, "White Silver", DeviceKind.IPadAir)]
        [InlineData("iPhone4,1", null, "white", DeviceKind.IPhone4SWhite)]
        [InlineData("Watch1,1", null, "black", DeviceKind.Watch)]
        // By the name, where the product type is not in the table or the colour is missing.
        [InlineData("iPad2,1", null, null, DeviceKind.IPad4)]
        [InlineData("iPod9,1", null, "white", DeviceKind.IPod)]
        [InlineData("Watch9,1", null, null, DeviceKind.Watch2Small)]
        // Unknown.
        [InlineData("iPhone99,1", null, null, DeviceKind.Unknown)]
        [InlineData(null, null, null, DeviceKind.Unknown)]
        public void ResolveDeviceKind_TriesTheModelNumber_ThenProductTypeAndColour_ThenTheName(string productType, string modelNumber, string color, DeviceKind expected)
        {
            // Every argument may be null, and all three null must give Unknown rather than throw.
            Assert.Equal(expected, DevicePresenter.ResolveDeviceKind(productType, modelNumber, color));
        }
    }
}
