#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ConfigInfoWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ConfigInfo);
			Utils.BeginObjectRegister(type, L, translator, 0, 8, 15, 14);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Initialize", _m_Initialize);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReadConfig", _m_ReadConfig);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReloadMapConfigs", _m_ReloadMapConfigs);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReloadPriceConfigs", _m_ReloadPriceConfigs);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReloadPropConfigs", _m_ReloadPropConfigs);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReloadSkillConfigs", _m_ReloadSkillConfigs);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetCharacterDropData", _m_GetCharacterDropData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetDropId", _m_GetDropId);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Skill", _g_get_Skill);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Skillgrounps", _g_get_Skillgrounps);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Configs", _g_get_Configs);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "InitBehaviours", _g_get_InitBehaviours);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Behaviours", _g_get_Behaviours);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CardGroups", _g_get_CardGroups);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CharacterDropConfigs", _g_get_CharacterDropConfigs);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Maps", _g_get_Maps);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CardTotalAmount", _g_get_CardTotalAmount);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Skills", _g_get_Skills);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CharacterDrops", _g_get_CharacterDrops);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "pricePower", _g_get_pricePower);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "runesSkills", _g_get_runesSkills);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "godSkills", _g_get_godSkills);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "elementsTriggerSkills", _g_get_elementsTriggerSkills);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "Skill", _s_set_Skill);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Skillgrounps", _s_set_Skillgrounps);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Configs", _s_set_Configs);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "InitBehaviours", _s_set_InitBehaviours);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Behaviours", _s_set_Behaviours);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CardGroups", _s_set_CardGroups);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CharacterDropConfigs", _s_set_CharacterDropConfigs);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Maps", _s_set_Maps);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Skills", _s_set_Skills);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CharacterDrops", _s_set_CharacterDrops);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "pricePower", _s_set_pricePower);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "runesSkills", _s_set_runesSkills);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "godSkills", _s_set_godSkills);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "elementsTriggerSkills", _s_set_elementsTriggerSkills);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 18, 27, 23);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetSkillChains", _m_GetSkillChains_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetDataById", _m_GetDataById_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetCardGroupAIConfig", _m_GetCardGroupAIConfig_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ReloadCharacterDropConfig", _m_ReloadCharacterDropConfig_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ReloadForgeConfigs", _m_ReloadForgeConfigs_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetEquipDecomposition", _m_GetEquipDecomposition_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ReloadGameLevelConfig", _m_ReloadGameLevelConfig_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetMapConfig", _m_GetMapConfig_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetColorByQualityRange", _m_GetColorByQualityRange_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "PropGroupInit", _m_PropGroupInit_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetProp", _m_GetProp_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetRandomProp", _m_GetRandomProp_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetRandomPropIncreasment", _m_GetRandomPropIncreasment_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetRunes", _m_GetRunes_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetSkillConfig", _m_GetSkillConfig_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ReloadSystemConfigs", _m_ReloadSystemConfigs_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ReloadGuideConfigs", _m_ReloadGuideConfigs_xlua_st_);
			
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "AttributeBaseConfigs", _g_get_AttributeBaseConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "ForgeConfigs", _g_get_ForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "GameLevels", _g_get_GameLevels);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "allCities", _g_get_allCities);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "allDungenous", _g_get_allDungenous);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Props", _g_get_Props);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "CharLevelConfigs", _g_get_CharLevelConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "MaxLevel", _g_get_MaxLevel);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "SystemConfigInfo", _g_get_SystemConfigInfo);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "GuideConfigs", _g_get_GuideConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Speaks", _g_get_Speaks);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "EquipmentForgeConfigs", _g_get_EquipmentForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "MedicicalForgeConfigs", _g_get_MedicicalForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "MaterialForgeConfigs", _g_get_MaterialForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "EnchantedForgeConfigs", _g_get_EnchantedForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "CookingForgeConfigs", _g_get_CookingForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "FishSalvageConfig", _g_get_FishSalvageConfig);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "SalvageConfigs", _g_get_SalvageConfigs);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "EquipComposition", _g_get_EquipComposition);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "decompostionBounds", _g_get_decompostionBounds);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "prices", _g_get_prices);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "qualityPrices", _g_get_qualityPrices);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "factors", _g_get_factors);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "basePrice", _g_get_basePrice);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "upgradeGodPrice", _g_get_upgradeGodPrice);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "propXCards", _g_get_propXCards);
            
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "AttributeBaseConfigs", _s_set_AttributeBaseConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "ForgeConfigs", _s_set_ForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "GameLevels", _s_set_GameLevels);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Props", _s_set_Props);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "CharLevelConfigs", _s_set_CharLevelConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "GuideConfigs", _s_set_GuideConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Speaks", _s_set_Speaks);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Instance", _s_set_Instance);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "EquipmentForgeConfigs", _s_set_EquipmentForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "MedicicalForgeConfigs", _s_set_MedicicalForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "MaterialForgeConfigs", _s_set_MaterialForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "EnchantedForgeConfigs", _s_set_EnchantedForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "CookingForgeConfigs", _s_set_CookingForgeConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "FishSalvageConfig", _s_set_FishSalvageConfig);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "SalvageConfigs", _s_set_SalvageConfigs);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "EquipComposition", _s_set_EquipComposition);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "decompostionBounds", _s_set_decompostionBounds);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "prices", _s_set_prices);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "qualityPrices", _s_set_qualityPrices);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "factors", _s_set_factors);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "basePrice", _s_set_basePrice);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "upgradeGodPrice", _s_set_upgradeGodPrice);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "propXCards", _s_set_propXCards);
            
			Utils.EndClassRegister(type, L, translator);
        }

        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    ConfigInfo gen_ret = new ConfigInfo();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to ConfigInfo constructor!");
            
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetSkillChains_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    string _skillId = LuaAPI.lua_tostring(L, 1);
                    
                        System.Collections.Generic.List<SkillChain> gen_ret = ConfigInfo.GetSkillChains( _skillId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Initialize(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    
                    gen_to_be_invoked.Initialize(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReadConfig(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    
                    gen_to_be_invoked.ReadConfig(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetDataById_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _id = LuaAPI.lua_tostring(L, 1);
                    string _Path = LuaAPI.lua_tostring(L, 2);
                    ConfigBase _dataType = (ConfigBase)translator.GetObject(L, 3, typeof(ConfigBase));
                    
                        ConfigBase gen_ret = ConfigInfo.GetDataById<ConfigBase>( _id, _Path, _dataType );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetCardGroupAIConfig_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _cardGroupId = LuaAPI.lua_tostring(L, 1);
                    
                        CardGroupAIConfig gen_ret = ConfigInfo.GetCardGroupAIConfig( _cardGroupId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadCharacterDropConfig_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    
                    ConfigInfo.ReloadCharacterDropConfig(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadForgeConfigs_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    
                    ConfigInfo.ReloadForgeConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetEquipDecomposition_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    System.Collections.Generic.List<EquipData> _lockedEquips = (System.Collections.Generic.List<EquipData>)translator.GetObject(L, 1, typeof(System.Collections.Generic.List<EquipData>));
                    
                        System.Collections.Generic.List<AwardInfo> gen_ret = ConfigInfo.GetEquipDecomposition( _lockedEquips );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadGameLevelConfig_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    
                    ConfigInfo.ReloadGameLevelConfig(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadMapConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    
                    gen_to_be_invoked.ReloadMapConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetMapConfig_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _mapId = LuaAPI.lua_tostring(L, 1);
                    
                        MapConfig gen_ret = ConfigInfo.GetMapConfig( _mapId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetColorByQualityRange_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _t = LuaAPI.lua_tostring(L, 1);
                    double _val = (double)LuaAPI.lua_tonumber(L, 2);
                    
                        UnityEngine.Color gen_ret = ConfigInfo.GetColorByQualityRange( _t, _val );
                        translator.PushUnityEngineColor(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadPriceConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    
                    gen_to_be_invoked.ReloadPriceConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadPropConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    
                    gen_to_be_invoked.ReloadPropConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PropGroupInit_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    
                    ConfigInfo.PropGroupInit(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetProp_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _propId = LuaAPI.lua_tostring(L, 1);
                    
                        PropConfig gen_ret = ConfigInfo.GetProp( _propId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetRandomProp_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 1&& translator.Assignable<GameTypes.QualityType>(L, 1)) 
                {
                    GameTypes.QualityType _quality;translator.Get(L, 1, out _quality);
                    
                    
                        PropConfig gen_ret = ConfigInfo.GetRandomProp( _quality );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 2&& translator.Assignable<GameTypes.PropFuc>(L, 1)&& translator.Assignable<GameTypes.QualityType>(L, 2)) 
                {
                    GameTypes.PropFuc _type;translator.Get(L, 1, out _type);
                    GameTypes.QualityType _quality;translator.Get(L, 2, out _quality);
                    
                        PropConfig gen_ret = ConfigInfo.GetRandomProp( _type, _quality );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 2&& translator.Assignable<GameTypes.QualityType>(L, 1)&& translator.Assignable<GameTypes.PropFuc>(L, 2)) 
                {
                    GameTypes.QualityType _quality;translator.Get(L, 1, out _quality);
                    GameTypes.PropFuc _type;translator.Get(L, 2, out _type);
                    
                        PropConfig gen_ret = ConfigInfo.GetRandomProp( _quality, _type );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to ConfigInfo.GetRandomProp!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetRandomPropIncreasment_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    GameTypes.QualityType _quality;translator.Get(L, 1, out _quality);
                    GameTypes.PropFuc _t;translator.Get(L, 2, out _t);
                    double _propValue = (double)LuaAPI.lua_tonumber(L, 3);
                    
                        PropConfig gen_ret = ConfigInfo.GetRandomPropIncreasment( _quality, _t, _propValue );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetRunes_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _runeId = LuaAPI.lua_tostring(L, 1);
                    
                        SkillConfig gen_ret = ConfigInfo.GetRunes( _runeId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadSkillConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    
                    gen_to_be_invoked.ReloadSkillConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetSkillConfig_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    string _skillId = LuaAPI.lua_tostring(L, 1);
                    
                        SkillConfig gen_ret = ConfigInfo.GetSkillConfig( _skillId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadSystemConfigs_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    
                    ConfigInfo.ReloadSystemConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetCharacterDropData(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    int _characterId = LuaAPI.xlua_tointeger(L, 2);
                    
                        CharacterDropData gen_ret = gen_to_be_invoked.GetCharacterDropData( _characterId );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetDropId(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                    int _characterId = LuaAPI.xlua_tointeger(L, 2);
                    
                        long gen_ret = gen_to_be_invoked.GetDropId( _characterId );
                        LuaAPI.lua_pushint64(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReloadGuideConfigs_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                {
                    
                    ConfigInfo.ReloadGuideConfigs(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        
		
		
		
		
		
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Skill(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Skill);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Skillgrounps(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Skillgrounps);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Configs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Configs);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_AttributeBaseConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.AttributeBaseConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_InitBehaviours(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.InitBehaviours);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Behaviours(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Behaviours);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CardGroups(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CardGroups);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CharacterDropConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CharacterDropConfigs);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_ForgeConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.ForgeConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_GameLevels(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.GameLevels);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Maps(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Maps);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_allCities(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.allCities);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_allDungenous(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.allDungenous);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CardTotalAmount(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.CardTotalAmount);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Props(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.Props);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CharLevelConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.CharLevelConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_MaxLevel(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                LuaAPI.xlua_pushinteger(L, ConfigInfo.MaxLevel);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Skills(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Skills);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_SystemConfigInfo(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.SystemConfigInfo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CharacterDrops(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CharacterDrops);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_GuideConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.GuideConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Speaks(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.Speaks);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.Instance);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_EquipmentForgeConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.EquipmentForgeConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_MedicicalForgeConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.MedicicalForgeConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_MaterialForgeConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.MaterialForgeConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_EnchantedForgeConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.EnchantedForgeConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CookingForgeConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.CookingForgeConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_FishSalvageConfig(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.FishSalvageConfig);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_SalvageConfigs(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.SalvageConfigs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_EquipComposition(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.EquipComposition);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_decompostionBounds(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.decompostionBounds);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_prices(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.prices);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_qualityPrices(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.qualityPrices);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_factors(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.factors);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_basePrice(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.basePrice);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_upgradeGodPrice(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.upgradeGodPrice);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_pricePower(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.pricePower);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_propXCards(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                translator.Push(L, ConfigInfo.propXCards);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_runesSkills(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.runesSkills);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_godSkills(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.godSkills);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_elementsTriggerSkills(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.elementsTriggerSkills);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Skill(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Skill = (System.Collections.Generic.Dictionary<string, SkillChain>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, SkillChain>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Skillgrounps(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Skillgrounps = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SkillChain>>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SkillChain>>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Configs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Configs = (System.Collections.Generic.Dictionary<string, Config>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, Config>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_AttributeBaseConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.AttributeBaseConfigs = (System.Collections.Generic.Dictionary<int, AttributeBaseConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, AttributeBaseConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_InitBehaviours(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.InitBehaviours = (System.Collections.Generic.Dictionary<int, BehaviourConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, BehaviourConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Behaviours(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Behaviours = (System.Collections.Generic.Dictionary<int, BehaviourConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, BehaviourConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CardGroups(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.CardGroups = (System.Collections.Generic.Dictionary<string, CardGroupAIConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, CardGroupAIConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CharacterDropConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.CharacterDropConfigs = (System.Collections.Generic.Dictionary<long, CharacterDropConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<long, CharacterDropConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_ForgeConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.ForgeConfigs = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_GameLevels(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.GameLevels = (System.Collections.Generic.Dictionary<int, GameLevelConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, GameLevelConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Maps(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Maps = (System.Collections.Generic.Dictionary<string, MapConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, MapConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Props(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.Props = (System.Collections.Generic.Dictionary<string, PropConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, PropConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CharLevelConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.CharLevelConfigs = (System.Collections.Generic.Dictionary<int, LevelConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, LevelConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Skills(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Skills = (System.Collections.Generic.Dictionary<string, SkillConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, SkillConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CharacterDrops(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.CharacterDrops = (System.Collections.Generic.Dictionary<int, CharacterDropData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, CharacterDropData>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_GuideConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.GuideConfigs = (System.Collections.Generic.Dictionary<int, GuideConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, GuideConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Speaks(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.Speaks = (System.Collections.Generic.List<SpeechInfo>)translator.GetObject(L, 1, typeof(System.Collections.Generic.List<SpeechInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Instance(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.Instance = (ConfigInfo)translator.GetObject(L, 1, typeof(ConfigInfo));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_EquipmentForgeConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.EquipmentForgeConfigs = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_MedicicalForgeConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.MedicicalForgeConfigs = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_MaterialForgeConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.MaterialForgeConfigs = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_EnchantedForgeConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.EnchantedForgeConfigs = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CookingForgeConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.CookingForgeConfigs = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_FishSalvageConfig(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.FishSalvageConfig = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_SalvageConfigs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.SalvageConfigs = (System.Collections.Generic.Dictionary<string, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_EquipComposition(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.EquipComposition = (System.Collections.Generic.Dictionary<int, ForgeConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, ForgeConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_decompostionBounds(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.decompostionBounds = (System.Collections.Generic.Dictionary<GameTypes.PropFuc, System.Collections.Generic.List<ConfigInfo.DecompositionBound>>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<GameTypes.PropFuc, System.Collections.Generic.List<ConfigInfo.DecompositionBound>>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_prices(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.prices = (System.Collections.Generic.Dictionary<string, PriceConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, PriceConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_qualityPrices(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.qualityPrices = (System.Collections.Generic.Dictionary<GameTypes.PropFuc, QualityPriceConfig>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<GameTypes.PropFuc, QualityPriceConfig>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_factors(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.factors = (System.Collections.Generic.Dictionary<GameTypes.PropFuc, double>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<GameTypes.PropFuc, double>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_basePrice(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.basePrice = (System.Collections.Generic.Dictionary<GameTypes.PropFuc, System.Collections.Generic.List<double>>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<GameTypes.PropFuc, System.Collections.Generic.List<double>>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_upgradeGodPrice(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.upgradeGodPrice = (System.Collections.Generic.Dictionary<GameTypes.PropFuc, System.Collections.Generic.List<double>>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<GameTypes.PropFuc, System.Collections.Generic.List<double>>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_pricePower(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.pricePower = LuaAPI.lua_tonumber(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_propXCards(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ConfigInfo.propXCards = (System.Collections.Generic.Dictionary<string, string>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, string>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_runesSkills(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.runesSkills = (System.Collections.Generic.Dictionary<string, SkillConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, SkillConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_godSkills(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.godSkills = (System.Collections.Generic.Dictionary<string, SkillConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, SkillConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_elementsTriggerSkills(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                ConfigInfo gen_to_be_invoked = (ConfigInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.elementsTriggerSkills = (System.Collections.Generic.List<SkillConfig>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<SkillConfig>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
