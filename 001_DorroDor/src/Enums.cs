namespace DorroDor
{
    // Values that the code pins are written out; the rest follow declaration order.

    /// <summary>
    /// Interruption result views (Interruption, DurView).
    /// </summary>
    public enum IntView { Setup, Count, LCount, LRelDur, G06ms, G3ms, G30ms, G300ms, G1min, GRelDur }

    /// <summary>
    /// RetLossResult display modes, stored in AutomaticSetup.vmmode.
    /// </summary>
    public enum VarModes
    {
        DigitalSweepMenu, JelszintTomb, JelszintLoss, PSDFMenu, SysIndLinLoss, SuperSweepX, PSDF, PSDFHuntN,
        PSDFEnv, SysIndLin, PSDFEnvJelszint, PSDFEnvJelszint2, LSSDRsW, StatikusURV, PSDFw, PSDFHunt, PSDFwp,
        PSDFEnvModem, PSDFEnvModem2, PSDFEnv2, PMDSweep, Sweep, PSDFElzar, PMDLogMode, PMDLogMMode, ADMMENUStat,
        ADMMStat, ADMMStat2, DeltaLinIMPRee, JelszintLin, JelszintStat, SweepRefJelszint1, SweepRefJelszint2,
        SweepRefJelszint3, SweepRefJelszint4, SweepRefJelszint5, SweepRefJelszint6, TLS3RDes, TLSRDes, TLSAdKH,
        SweepLin, SweepLog, SweepTomb, Statikus, DeltaLin, PMDDirectMeas, DeltaLog, DeltaFreqStat, DeltaLinEq,
        SuperSweep, LongTermStat, PMDgraph, LSSDRdH, TLSRdsLin, TLSRdsLog, LongTermStatK, DeltaLinOfdm,
        SysIndLinMenu, StatikusEx
    }

    /// <summary>
    /// Indexes into var.bmbimglist: the images other menus show for the same measurements.
    /// </summary>
    public enum BitmButton
    {
        NONE_BUTT, RESPONSE_CURVE_NBR = 17, ECHO = 42, IMPEDANCE = 43, SINGLE_ENDED_TEST = 44,
        IMPULSE_NOISE_500 = 45, IMPULSE_NOISE_MEASURE = 46, WIDE_BAND_NOISE = 47, RESPONSE_CURVE_NOISE = 50,
        REC = 51, VDSL = 53, NOISE_POWER_SPECTRUM = 54, TELEPHONE = 55, TX_ = 56
    }

    public static class AmpLabTest
    {
        /// <summary>
        /// ADSL system variants, stored in AutomaticSetup.AutoMeasType and fddecpair: the system
        /// codes of AutoTestData, which index its stock tables.
        /// </summary>
        public enum AutoType
        {
            ADSL_OVERISDN_B = AutoTestData.aecb,
            ADSL_OVERISDN_B_FDD = AutoTestData.afddb,
            ADSL2_OVERISDN_B = AutoTestData.a2ecb,
            ADSL2_OVERISDN_B_FDD = AutoTestData.a2fddb,
            ADSL2P_OVERISDN_B = AutoTestData.a2pecb,
            ADSL2P_OVERISDN_B_FDD = AutoTestData.a2pfddb,
            ADSL2P_ITUPOTS_A = AutoTestData.a2pfddati,
            ADSL2_ITUPOTS_A = AutoTestData.a2fddati,
            ADSL_ITUPOTS_A = AutoTestData.afddati,
            ADSL2P_ALLDIGITAL_J = AutoTestData.a2pecj,
            ADSL2P_ALLDIGITAL_J_FDD = AutoTestData.a2pfddj,
            ADSL_OVERPOTS_A = AutoTestData.aeca,
            ADSL_OVERPOTS_A_FDD = AutoTestData.afdda,
            ADSL_GLITE_A = AutoTestData.gleca,
            ADSL_GLITE_A_FDD = AutoTestData.glfdda,
            ADSL_GLITE_I = AutoTestData.gleci,
            ADSL_GLITE_I_FDD = AutoTestData.glfddi,
            ADSL_READSL_WIDE = AutoTestData.reecw,
            ADSL_READSL_WIDE_FDD = AutoTestData.refddw,
            ADSL_READSL_NARROW = AutoTestData.reecn,
            ADSL_READSL_NARROW_FDD = AutoTestData.refddn,
            ADSL2_OVERPOTS_M = AutoTestData.a2ecm,
            ADSL2_ALLDIGITAL_J = AutoTestData.a2ecj,
            ADSL2_OVERPOTS_M_FDD = AutoTestData.a2fddm,
            ADSL2_ALLDIGITAL_J_FDD = AutoTestData.a2fddj,
            ADSL2P_OVERPOTS_A = AutoTestData.a2peca,
            ADSL2P_OVERPOTS_M = AutoTestData.a2pecm,
            ADSL2P_ALLDIGITAL_I = AutoTestData.a2peci,
            ADSL2P_OVERPOTS_A_FDD = AutoTestData.a2pfdda,
            ADSL2P_OVERPOTS_M_FDD = AutoTestData.a2pfddm,
            ADSL2P_ALLDIGITAL_I_FDD = AutoTestData.a2pfddi,
            ADSL2_OVERPOTS_A = AutoTestData.a2eca,
            ADSL2_ALLDIGITAL_I = AutoTestData.a2eci,
            ADSL2_OVERPOTS_A_FDD = AutoTestData.a2fdda,
            ADSL2_ALLDIGITAL_I_FDD = AutoTestData.a2fddi
        }
    }

    public static class BT
    {
        /// <summary>
        /// Bridge measurement codes, as AutoQuick sends them for the same steps.
        /// </summary>
        public enum SYMB { bCAPAC = 19, bISO = 22, bJOIN = 23, bGND = 24 }
    }

    /// <summary>
    /// Bridge measurement codes of the passive DC Kupfmüller test, as PACKupfMeas sends them.
    /// </summary>
    public enum BridgeMeas { UPRUEF = 6, K_U_IO = 7, K_U_B = 8, LC_SCHLEIFENWIDERSTAND = 13, F_AB_O = 14, F_BA_O = 15 }

    /// <summary>
    /// Bridge measurement codes of P_CapbalMeas, as PACKupfMeas sends them.
    /// </summary>
    public enum BridgeMeasCommandType
    {
        CapacitiveMeasurement = 6, AcCapacitiveFaultMeasurement = 7, XAcCapacitiveFaultMeasurement = 8,
        ResistiveMeasurement = 13
    }

    public enum BridgeVGain { VGAIN_0, VGAIN_1 }

    public enum BridgeVolt { VM_MEAS = 2, VM_10V = 10, VM_LOOPMODE = 10 }

    /// <summary>
    /// BridgeSlaveCmd.scmd values.
    /// </summary>
    public enum SlaveCmd { SNORM = 1, SKUPFM = 2 }

    /// <summary>
    /// calcmdstruct.flag values, after the bridge self-calibration's 1, in the calibration menu's
    /// order: loss, then balance.
    /// </summary>
    public enum CalTest { Passive = 2, Leak = 3 }

    public enum Dac { one }

    public enum Pv { Umax }

    /// <summary>
    /// Bridge measurement codes of RisoMeas: a against b, a against E, b against E.
    /// </summary>
    public enum Meas { R_AB = 19, R_AE = 20, R_BE = 21 }

    /// <summary>
    /// Result ids: a result answers with the id of its command.
    /// </summary>
    public enum MeasRes { CalRes = 4, InterruptionRes = 14 }

    public enum Meas_res { Done = 15 }

    /// <summary>
    /// Bridge measurement codes of TestLeadCal: active a-b, a-E, b-E, then passive a-b, a-E, b-E.
    /// </summary>
    public enum Meast { LL = 19, LR = 20, RL = 21, LLP = 13, LRP = 14, RLP = 15 }

    public enum NoiseMarginType { EXG_INT_BIT_CF = 1 }

    /// <summary>
    /// AutoTestData.pareditmode values.
    /// </summary>
    public enum ParEditType { MODIFY = 2 }

    public enum TI_meas { TI_CORRECTIVE_CONDITION = 117, TI_EXISTING_NETWORK = 142, TI_NEW_INSTALL = 143 }

    public enum joinmode { JOIN_P3 }

    public enum measurements { ADSL_AUTO = 111 }

    /// <summary>
    /// ADLU values (upstream tone counts) and the vmmode of a slave setup.
    /// </summary>
    public enum phase1
    {
        ADLUTX3334 = 32, ADLUTX36 = 36, ADLUTX40 = 40, ADLUTX44 = 44, ADLUTX48 = 48, ADLUTX52 = 52,
        ADLUTX56 = 56, ADLUTX60 = 60, ADLUTX64 = 64, SLAVE_ADSL
    }

    public static class Integer
    {
        /// <summary>
        /// Marks an unset limit.
        /// </summary>
        public const short quietnessvalue = short.MinValue;
    }

    public static class MeasID
    {
        public const int meas_s_e_loss = 110;
    }
}
