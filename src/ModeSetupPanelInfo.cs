/*
 * Extends the base mode setup panel with a minimum carrier level softkey, bound to the
 * MinCarrierPower double parameter and added only when Option BFP is licensed.
 */
using Keysight.SA.Data;
using Agilent.SA.Vsa;
using Agilent.SA.LogicalLicenseInterfaces;

using Agilent.SA.Measurements.PhaseNoiseUtils;

// Softkey labels namespaces
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Application;



namespace Agilent.SA.PhaseNoise
{
    public class ModeSetupPanelInfo : ModeSetupPanelBaseInfo
    {
        /// <summary>
        /// Remains null without the option, so no softkey is created or added.
        /// </summary>
        IActiveFunctionSoftKeyInfo _minCarrierPower = null;

        public ModeSetupPanelInfo(Agilent.SA.InstInterfaces.IDataDictionary dic, object[] arg)
            : base(dic, arg, false)
        { }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            if (PhaseNoiseLicenseUtils.IsOptionBFPLicensed)
            {
                // Does the license for Option BFP exist?
                _minCarrierPower = SoftKeyInfoFactory.CreateInstance(_minCarrierPower);
                _minCarrierPower.ButtonStyle = Agilent.SA.AppCommon.ActiveFunctionStyle.Normal;
                _minCarrierPower.LabelText1 = SoftpanelResources.MinCarrierLvl;    
                _minCarrierPower.SelectedDataParameter = _dataDictionary.SafeGet<IDoubleParameter>("MinCarrierPower");
                _minCarrierPower.Position = 2;
                _minCarrierPower.HelpContext = 18512;
                Add(_minCarrierPower);
            }
        }
     }
}
