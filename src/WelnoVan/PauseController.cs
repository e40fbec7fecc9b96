using WelnoVan.PauseTypes;
using System.Collections.Generic;
using UnityEngine;
namespace WelnoVan
{
    /// <summary>
    /// This is the primary class for the Pause Controller
    /// there should only be one of these in the scene at a given
    /// time otherwise the results of pausing objects is indeterministic.
    /// all PauseInterpretors should be created statically or registered
    /// onAwake to get it to work properly.
    /// </summary>
    public class PauseController : MonoBehaviour {

        /// <summary>
        /// Give PauseController a name for use in messaging calls or reference
        /// </summary>
        public string pauseName;
        
        /// <summary>
        /// Setting the pause state in the inspector will cause
        /// the player to activate the pause controller.
        /// A value of true means that the game will pause,
        /// false means that the game won't
        /// </summary>
        public bool activatePause;

        /// <summary>
        /// This is the current pause state of the pause controller.
        /// If it is true the game has been paused, false means
        /// the game has not been paused
        /// </summary>
        private bool myPauseState = false;

		/// <summary>
		/// This is the options for pausing different items
		/// </summary>
		public ActiveFilterMask activeFilterMask;



		/// <summary>
		/// What type of pause layer pause is this.
		/// 
		/// A PauseLayerSelected means to pause if the mask value of the selected layer
		/// inside of selectedLayers is true.  
		/// 
		/// A PauseLayerExcluded means to pause if the mask value
		/// of the selected layer inside of selectedLayers is
		/// false.
		///</summary>
		public PauseInclusion layerPausing;
		/// <summary>
		/// This is the list of layers for the layer mask
		/// </summary>
		public LayerMask selectedLayers;

		/// <summary>
		/// What type of special behaviour pausing is this?
		/// 
		/// A PauseBehaviourSelected means to pause if the selectedTypes
		/// list contains the type of a given behaviour associated
		/// to a GameObject
		/// 
		/// A PauseBehaviourExcluded means to pause if the selectedTypes
		/// list doesn't contain the type of behaviour.
		///</summary>
		public PauseInclusion behaviourPausing;
		/// <summary>
		/// This is the list of types to be scanned for if a GameObject
		/// has a component assoicated when that type.
		/// </summary>
		public List<TypeAttributes> selectedTypes;

		/// <summary>
		/// What type of tag pausing is this?
		/// 
		/// A PauseTagSelected means to check the tags of individual GameObjects
		/// to determine if the tag is contained within the gamebojectTags list.
		/// 
		/// A PountTagExcluded means to pause if the tags of individual GameObjects
		/// isn't contained within the gameObjectTags list.
		///</summary>
		public PauseInclusion tagPausing;

		/// <summary>
		/// This is a list of game object tags that are to either be
		/// included or excluded when pausing.
		/// </summary>
		public List<string> gameObjectTags;

		/// <summary>
		/// What type of GameObject Pausing is this?
		/// 
		/// PauseGameObjectSelected means that this GameObject or
		/// GameObjects and their children are to be paused.
		/// 
		/// PauseGameObjectExcluded means of GameObjects and their
		/// children are excluded from the pausing.
		/// </summary>
		public PauseInclusion gameObjectPausing;

		/// <summary>
		/// This is a list of GameObjects and the properties it has.
		/// </summary>
		public List<GameObjectAttributes> gameObjectAttributes;

		/// <summary>
		/// What type of custom filter pausing is this?
		/// 
		/// A CustomFilterSelected means to pause any behaviours specified
		/// in the CustomFilters list of MonoBehaviours that inherit
		/// from PauseCustomFilter result in a true value for
		/// FilterBehaviour
		/// 
		/// A CustomFilterExcluded means to pause if any behaviours specified
		/// in the CustomFilters list produces a false value for FilterBehaviour
		///</summary>
		public PauseInclusion customFilterPausing;

		/// <summary>
		/// List of custom Filters derived from the PauseCustomFilter class
		/// </summary>
		public List<PauseCustomFilter> customFilters;


		/// <summary>
		/// What special components should not be filtered by the pausing.
		/// 
		/// The Default value should be fine for the realms of doing an average GUI.
		/// </summary>
		public DoNotBlockSpecialComponents dontBlockComponentsMask;

		/// <summary>
		/// This describes how game level change should affect the pausing of the
		/// game if it is in a pausing state when the level changes.
		/// </summary>
		public LevelDestroySettings levelDestroySettings;
		/// <summary>
		/// General data for use in messaging calls and general referencing.
		/// </summary>
		public UnityEngine.Object generalData;

		/// <summary>
		/// What messages to call on a game object when a specific game object
		/// isn't paused due to filter settings.
		/// 
		/// This is useful to enable sub behaviours on a game object with special
		/// pausing attributes such as a PauseParticleSystem component.
		/// </summary>
		public List<MessageAttributes> pauseActivatedWillNotPauseMessageCalls;

		/// <summary>
		/// What messages to call on a game object with a special pausing attribute
		/// such as a PauseRigidBody component during pausing
		/// </summary>
		public List<MessageAttributes> pauseActivatedWillPauseMessageCalls;

		/// <summary>
		/// What messages to call on a game object with a special pausing attribute
		/// such as a PauseRigidBody component during unpausing
		/// </summary>
		public List<MessageAttributes> pauseDeactivatedMessageCalls;

		/// <summary>
		/// The list of all listing objects from the current pausing
		/// attempt. This is useful for single game object calls if you're going
		/// to Pause or Unpausing a a single object at a time.  This is reset
		/// before before every pause attempt.
		/// </summary>
		public List<PausingListing> myCurrentPauseListing;

		/// <summary>
		/// This is a list of types and the interpreters they create.
		/// </summary>
		private Dictionary<System.Type,InterpreterCreationFunction> myPauseCreation;

		/// <summary>
		/// This is a list of all types that are to be blocked from pausing.
		/// </summary>
		private Dictionary<System.Type,System.Type> myPauseTypeBlocker;

        public PauseController()
        {
        }

        /// <summary>
        /// The reset function establishes blank lists and reasonable defaults
        /// for the pause controller settings.
        /// </summary>
        void Reset()
        {
            pauseActivatedWillPauseMessageCalls = new List<MessageAttributes>();
            pauseActivatedWillNotPauseMessageCalls = new List<MessageAttributes>();
            pauseDeactivatedMessageCalls = new List<MessageAttributes>();

			// Only PauseController and Rigidbody are left out of the type blocker by default;
			// every other special component gets blocked when filtering runs.
			dontBlockComponentsMask = (DoNotBlockSpecialComponents)( (int)DoNotBlockSpecialComponents.PauseController
																	 | (int)DoNotBlockSpecialComponents.RigidBody); //<-- Default: PauseController and RigidBody
            
        }

		/// <summary>
		/// This reset function forces the pause controller to reset everything
		/// to the initial reasonable default values. It is primarily for use
		/// during the rest of isn't unity 5 environment.
		/// </summary>
		public void ResetMe()
		{
			// Same setup as Awake, but with replacement allowed so a reset overwrites any custom
			// interpreter already registered for these types.
			myPauseCreation = new Dictionary<System.Type,InterpreterCreationFunction>();
			myPauseTypeBlocker = new Dictionary<System.Type, System.Type>();
			myCurrentPauseListing = new List<PausingListing>();
			
			InsertPauseInterpreterSuccessful(typeof(Behaviour),
											 delegate(Component component)
											 {
												 return new BehaviourPauseInterpreter((Behaviour)component);
											 }
											 , true);
			
			InsertPauseInterpreterSuccessful(typeof(Rigidbody),
											 delegate(Component component)
											 {
												 return new RigidBodyPauseInterpreter((Rigidbody)component);
											 }
											 , true);
			
			InsertPauseInterpreterSuccessful(typeof(TrailRenderer),
											 delegate(Component component)
											 {
												 return new TrailRendererPauseInterpreter((TrailRenderer)component);
											 }
											 , true);
			
			InsertPauseInterpreterSuccessful(typeof(ParticleSystem),
											 delegate(Component component)
											 {
												 return new ParticleSystemPauseInterpreter((ParticleSystem)component);
											 }
											 , true);
			
			InsertPauseInterpreterSuccessful(typeof(ParticleEmitter),
											 delegate(Component component)
											 {
												 return new ParticleEmitterPauseInterpreter((ParticleEmitter)component);
											 }
											 , true);
			if(levelDestroySettings == LevelDestroySettings.DontDestroyOnLoad)
			{
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			
			// Reset runs last so the message lists and default mask are rebuilt after the
			// dictionaries exist.
			Reset();
		}
		
		/// <summary>
		/// Awake. This inserts the default interperters for the basic unity components.
		/// </summary>
		protected void Awake() 
		{
			// The dictionaries must exist before any filtering call, since GetPauseIntepretor
			// reads both without a null check.
			myPauseCreation = new Dictionary<System.Type,InterpreterCreationFunction>();
			myPauseTypeBlocker = new Dictionary<System.Type, System.Type>();
			myCurrentPauseListing = new List<PausingListing>();
			
			// Registered without replacing, so a creator inserted earlier for the same type is
			// kept.
			InsertPauseInterpreterSuccessful(typeof(Behaviour),
											 delegate(Component component)
											 {
												 return new BehaviourPauseInterpreter((Behaviour)component);
											 }
											 );
			
			InsertPauseInterpreterSuccessful(typeof(Rigidbody),
											 delegate(Component component)
											 {
												 return new RigidBodyPauseInterpreter((Rigidbody)component);
											 }
											 );
			
			InsertPauseInterpreterSuccessful(typeof(TrailRenderer),
											 delegate(Component component)
											 {
												 return new TrailRendererPauseInterpreter((TrailRenderer)component);
											 }
											 );
			
			InsertPauseInterpreterSuccessful(typeof(ParticleSystem),
											 delegate(Component component)
											 {
												 return new ParticleSystemPauseInterpreter((ParticleSystem)component);
											 }
											 );
			
			InsertPauseInterpreterSuccessful(typeof(ParticleEmitter),
											 delegate(Component component)
											 {
												 return new ParticleEmitterPauseInterpreter((ParticleEmitter)component);
											 }
											 );
			// Applied to the whole GameObject, so every sibling component also survives scene
			// loads.
			if(levelDestroySettings == LevelDestroySettings.DontDestroyOnLoad)
			{
				
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
		}

		/// <summary>
		///  This generates the default pause interpretor for a given component
		/// Should there be no component set it will provide a IPauseInterpretor
		/// that does nothing.
		/// 
		/// This method is reasonably fast but if further improved this would be a
		/// solid place to start looking for improvements.
		/// </summary>
		/// <returns>The pause intepretor.</returns>
		/// <param name="component">Component.</param>
		public IPauseProtocolInterpreter GetPauseIntepretor(Component component)
		{
			if(!component)
			{
				return new DummyPauseInterpreter();
			}

			System.Type type = component.GetType();

			// The blocker is checked before the creation table, so a blocked type gets a
			// do-nothing interpreter even if a creator is registered for it.
			if(myPauseTypeBlocker.ContainsKey(type))
			{
				return new DummyPauseInterpreter();
			}

			// Lookup is by exact runtime type; a subclass of Rigidbody or TrailRenderer does not
			// match its base entry here.
			if(myPauseCreation.ContainsKey(type))
			{
				return myPauseCreation[type](component);
			}

			// Any other Behaviour falls back to the Behaviour creator; this assumes that entry was
			// registered in Awake or ResetMe.
			if(typeof(Behaviour).IsInstanceOfType(component))
			{
				return myPauseCreation[typeof(Behaviour)](component);
			}

			return new DummyPauseInterpreter();
		}


		/// <summary>
		/// This method returns a list of IPauseInterpretors that correspond to
		/// each Component passed in as a enumeration list.
		/// </summary>
		/// <returns>The pause intepretors.</returns>
		/// <param name="components">Components.</param>
		public List<IPauseProtocolInterpreter> GetPauseIntepretors(IEnumerable<Component> components)
		{
			List<IPauseProtocolInterpreter> interpreterList = new List<IPauseProtocolInterpreter>();
			foreach(Component component in components)
			{
				interpreterList.Add( GetPauseIntepretor(component) );
			}
			return interpreterList;
		}

		/// <summary>
		/// This method returns a list of pause interpretors based on the components
		/// that are associated with the game object.
		/// </summary>
		/// <returns>The pause intepretors.</returns>
		/// <param name="game_object">Game object.</param>
		public List<IPauseProtocolInterpreter> GetPauseIntepretors( GameObject game_object)
		{
			// Includes the Transform and every other component; types with no creator and no
			// Behaviour base get do-nothing interpreters.
			Component[] components = game_object.GetComponents<Component>();
			return GetPauseIntepretors(components);
		}


		/// <summary>
		/// This method returns a list of components that are only added due to
		/// the positive filtering results based on the filtering mask value returned
		/// by a GameObject based on a given pause controller.
		/// </summary>
		/// <returns>The filtered pause protocols in a listing.</returns>
		/// <param name="game_object">Game object.</param>
		public PausingListing GetFilteredPauseProtocols(GameObject game_object)
		{
            //set behaviour blockers
            DoNotBlockSpecialComponents dontBlockComponents = dontBlockComponentsMask;

            // A clear flag means the type is blocked. Blockers are only ever added here, so
            // clearing a flag later does not unblock a type already inserted on an earlier call.
            if ((dontBlockComponents & DoNotBlockSpecialComponents.Camera) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(Camera));
            }
            if ((dontBlockComponents & DoNotBlockSpecialComponents.Light) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(Light));
            }
            if ((dontBlockComponents & DoNotBlockSpecialComponents.LensFlare) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(LensFlare));
            }
            if ((dontBlockComponents & DoNotBlockSpecialComponents.AudioListener) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(AudioListener));
            }
            if ((dontBlockComponents & DoNotBlockSpecialComponents.PauseController) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(PauseController));
            }
            if ((dontBlockComponents & DoNotBlockSpecialComponents.RigidBody) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(Rigidbody));
            }
            if ((dontBlockComponents & DoNotBlockSpecialComponents.ParticleSystems) == 0)
            {
                InsertTypePauseBlockerSuccessful(typeof(ParticleSystem));
                InsertTypePauseBlockerSuccessful(typeof(ParticleEmitter));
            }

			// Each enabled filter below calls SetSelectedList, so the filters run in this order
			// and each one picks the list for its inclusion mode before adding.
			PausingListing componentList = new PausingListing(this) ;
			FlagTest selectedFilter = new FlagTest();
			selectedFilter.mask_value = (int)activeFilterMask;
			//**********
			//Layer Mask
			//**********
			
			if (selectedFilter.Has((int)ActiveFilterMask.LayerFilter))
			{
				componentList.SetSelectedList(layerPausing);
				
				// Layer 5 gives 1 << 5 = 32, so the object matches when bit 32 is set in
				// selectedLayers.
				if (HasBitFlags((int)selectedLayers,(1 << game_object.layer)))
				{
					// Every component of the object goes in, so an object matching more than one
					// filter can be listed more than once.
					componentList.SelectedList.AddRange(GetPauseIntepretors(game_object));
				}
			}
			
			//**********
			//Tag Filter
			//**********
			
			if (selectedFilter.Has((int)ActiveFilterMask.TagsFilter))
			{
				componentList.SetSelectedList(tagPausing);
				if ( gameObjectTags.Contains(game_object.tag) )
				{
					componentList.SelectedList.AddRange(GetPauseIntepretors(game_object));
				}
			}
			
			//*****************
			//GameObject Filter
			//*****************
			
			if (selectedFilter.Has((int)ActiveFilterMask.GameObjectsFilter))
			{
				componentList.SetSelectedList(gameObjectPausing);
				foreach(GameObjectAttributes value in gameObjectAttributes)
				{
					// Only the attribute entry whose gameObject is this object is used; children
					// are reached through GetAllChildren, not by their own entries.
					if (value.gameObject == game_object)
					{
						if (value.affects == GameObjectAttributes.PausingAffects.TheGameObject)
						{
							componentList.SelectedList.AddRange(GetPauseIntepretors(game_object));
						}
						if (value.affects == GameObjectAttributes.PausingAffects.GameObjectAndChildren)
						{
							List<GameObject> allChildren = GetAllChildren(game_object);
							foreach(GameObject childGameObj in allChildren)
							{
								componentList.SelectedList.AddRange(GetPauseIntepretors(childGameObj));
							}
						}
						if (value.affects == GameObjectAttributes.PausingAffects.RootAndChildren)
						{
							// Walks from the hierarchy root, so one entry can reach siblings and
							// ancestors of the matched object.
							List<GameObject> allChildren = GetAllChildren(game_object.transform.root.gameObject);
							foreach(GameObject childGameObj in allChildren)
							{
								componentList.SelectedList.AddRange(GetPauseIntepretors(childGameObj));
							}
						}
					}
				}
			}
			
			//************
			//Type Filters
			//************
			
			if (selectedFilter.Has((int)ActiveFilterMask.BehaviourFilter))
			{
				componentList.SetSelectedList(behaviourPausing);
				foreach(TypeAttributes value in selectedTypes)
				{
					if (value.script)
					{
						// Looked up by the script asset's name, so the component's class name must
						// equal that name.
						Component value_comp = game_object.GetComponent(value.script.name);
						if (value_comp)
						{
							if (value.affects == TypeAttributes.PausingAffects.TheComponent)
							{
								// Only the matching component is added, not the rest of the
								// object.
								componentList.SelectedList.Add( GetPauseIntepretor(value_comp) );
							}
							else if (value.affects == TypeAttributes.PausingAffects.TheGameObject)
							{
								componentList.SelectedList.AddRange(GetPauseIntepretors(game_object));
							}
							else if (value.affects == TypeAttributes.PausingAffects.GameObjectAndChildren)
							{
								List<GameObject> allChildren = GetAllChildren(game_object);
								foreach(GameObject childGameObj in allChildren)
								{
									componentList.SelectedList.AddRange(GetPauseIntepretors(childGameObj));
								}
							}
							else if (value.affects == TypeAttributes.PausingAffects.RootAndChildren)
							{
								List<GameObject> allChildren = GetAllChildren(game_object.transform.root.gameObject);
								foreach(GameObject childGameObj in allChildren)
								{
									componentList.SelectedList.AddRange(GetPauseIntepretors(childGameObj));
								}
							}
						}
					}
				}
			}
			
			//**************
			//Custom Filters
			//**************
			
			if (selectedFilter.Has((int)ActiveFilterMask.CustomFilter))
			{
				componentList.SetSelectedList(customFilterPausing);
				foreach(PauseCustomFilter filter_value in customFilters)
				{
					// ShouldFilterThisObject gates the object first; FilterBehaviour is then asked
					// once per component.
					if (filter_value && filter_value.ShouldFilterThisObject(game_object, this, generalData))
					{
						Component[] components = game_object.GetComponents<Component>();
						foreach ( Component comp_value in components )
						{	
							if ( filter_value.FilterBehaviour(comp_value, this, generalData) )
							{
								componentList.SelectedList.Add( GetPauseIntepretor(comp_value));
							}
						}
					}
				}
			}
			return componentList;
		}

		/// <summary>
		/// This method sends the proper pause methods to the given pausing listing
		/// so that the nonPausedList gets the Activated will not pause call while the
		/// SelectedList gets the Activated will pause call
		/// </summary>
		/// <param name="pausing_listing">Pausing listing.</param>
		public void PauseIndividualListing(PausingListing pausing_listing)
		{
			//you need to refresh the values for the pause lists before using them.
			pausing_listing.RefreshPauseList();
			// The filter mask is read again here because the AdvanceOptions bit decides whether
			// the custom message lists are sent.
			FlagTest selectedFilter = new FlagTest();
			selectedFilter.mask_value = (int)activeFilterMask;
			bool hasAdvancedOptions = selectedFilter.Has((int)ActiveFilterMask.AdvanceOptions);

			//Updating the objects that are supposed to be active and those that
			//shouldn't.  While the order doesn't matter in either case if somehow
			//message ordering was an issue the non pause list would go first.

			PauseMessageParameter messageParameter = new PauseMessageParameter(this,generalData);

			foreach(IPauseProtocolInterpreter interpreter in pausing_listing.nonPauseInterpreterList)
			{
				if (hasAdvancedOptions)
				{
					foreach(MessageAttributes callSpecs in pauseActivatedWillNotPauseMessageCalls)
					{
						Object messageParameterData = generalData;
						
						if (callSpecs.objectData)
						{
							messageParameterData = callSpecs.objectData;
						}
						PauseMessageParameter protocolParameter = new PauseMessageParameter(this,messageParameterData);
						// Like the pause and resume lists below, an object without a handler is
						// passed over silently.
						interpreter.SendMessage(callSpecs.messageCall,protocolParameter,SendMessageOptions.DontRequireReceiver);
					}
				}

				interpreter.SendMessage("PauseControllerWillNotPause",messageParameter,SendMessageOptions.DontRequireReceiver);

			}

			//Those not placed in the right area for pausing get an activate
			//call.

			foreach(IPauseProtocolInterpreter interpreter in pausing_listing.currentlyPauseList)
			{
				if (hasAdvancedOptions)
				{
					foreach(MessageAttributes callSpecs in pauseActivatedWillPauseMessageCalls)
					{
						Object messageParameterData = generalData;
						
						if (callSpecs.objectData)
						{
							messageParameterData = callSpecs.objectData;
						}
						PauseMessageParameter protocolParameter = new PauseMessageParameter(this,messageParameterData);
						interpreter.SendMessage(callSpecs.messageCall,protocolParameter,SendMessageOptions.DontRequireReceiver);
					}
				}
				
				interpreter.SendMessage("PauseControllerWillPause",messageParameter,SendMessageOptions.DontRequireReceiver);

				//Once the messages have been done we want to pause the interpreter but also check
				//if there's no reason to pause it still.  For instance the IPauseProtocol could
				//do a messaging call and destroy itself.
				if (interpreter.ShouldPause() && interpreter.IsValid())
				{
					interpreter.Pause();
				}

			}
		}

		/// <summary>
		/// This method sends the proper unpausing methods to the given pausing listing
		/// of currently actively pausing game objects.
		/// </summary>
		/// <param name="pausing_listing">Pausing listing.</param>
		public void UnpauseIndividualListing(PausingListing pausing_listing)
		{
			foreach(IPauseProtocolInterpreter interpreter in pausing_listing.currentlyPauseList)
			{
				// An interpreter whose component is gone since pausing gets no message and no
				// Unpause.
				if (interpreter.IsValid())
				{
					interpreter.SendMessage("PauseControllerResuming",new PauseMessageParameter(this,generalData),SendMessageOptions.DontRequireReceiver);
				
					if ((activeFilterMask & ActiveFilterMask.AdvanceOptions) != 0) 
					{
						foreach(MessageAttributes callSpecs in pauseDeactivatedMessageCalls)
						{
							Object messageParameterData = generalData;
							
							if (callSpecs.objectData)
							{
								messageParameterData = callSpecs.objectData;
							}
							interpreter.SendMessage(callSpecs.messageCall, new PauseMessageParameter(this,messageParameterData),SendMessageOptions.DontRequireReceiver);
						}
					}

					//Once the messages have been done we want to unpause the interpreter but also check
					//if there's no reason to unpause it still.  For instance any IPauseProtocol could
					//do a messaging call and destroy itself.
					if (interpreter.IsValid())
					{
						interpreter.Unpause();
					}
				}
			}
		}


		/// <summary>
		/// This is a method to make it simpler to check with complex
		/// bitwise flags.
		/// </summary>
		/// <returns><c>true</c>, if the mask contained the given flags. Otherwise it returns <c>false</c>.</returns>
		/// <param name="mask_value">Mask value.</param>
		/// <param name="target_flags">Target flags.</param>
		private bool HasBitFlags(int mask_value,int target_flags)
		{
			// True if any one of the target bits is set, not all of them.
			return (mask_value & target_flags) != 0;
		}


		//These are a special component type methods
		//that are used by default.  However there's nothing preventing
		//a programmer from inserting or reseting these at any time.
		static IPauseProtocolInterpreter CreateStandardBehaviour(Component component)
		{
			return new BehaviourPauseInterpreter((Behaviour)component);
		}
		static IPauseProtocolInterpreter CreateStandardRigidbody(Component component)
		{
			return new RigidBodyPauseInterpreter((Rigidbody)component);
		}
		
		static IPauseProtocolInterpreter CreateStandardTrailRenderer(Component component)
		{
			return new TrailRendererPauseInterpreter((TrailRenderer)component);
		}
		
		static IPauseProtocolInterpreter CreateStandardParticleSystem(Component component)
		{
			return new ParticleSystemPauseInterpreter((ParticleSystem)component);
		}
		
		static IPauseProtocolInterpreter CreateStandardParticleEmitter(Component component)
		{
			return new ParticleEmitterPauseInterpreter((ParticleEmitter)component);
		}



		/// <summary>
		/// Callback to specify how an individual PauseInterpretor of a given type gets created
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="create_funct">Create funct.</param>
		/// <param name="allow_replacing">If set to <c>true</c> allow replacing.</param>
		public bool InsertPauseInterpreterSuccessful(System.Type type, InterpreterCreationFunction create_funct, bool allow_replacing)
		{
			if (allow_replacing)
			{
				// Overwrites any creator already registered for this exact type.
				myPauseCreation[type] = create_funct;
			}
			else
			{
				if (myPauseCreation.ContainsKey(type))
				{
					return false;
				}
				
				myPauseCreation[type] = create_funct;
			}
			return true;
		}

		/// <summary>
		/// Callback to specify how an individual PauseInterpretor of a given type gets created
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="create_funct">Create funct.</param>
		public bool InsertPauseInterpreterSuccessful(System.Type type, InterpreterCreationFunction create_funct)
		{
			return InsertPauseInterpreterSuccessful(type,create_funct,false);
		}

		/// <summary>
		/// This method forces the PauseController to never consider this type for any
		/// filtering within the pausing.
		/// </summary>
		public bool InsertTypePauseBlockerSuccessful(System.Type type)
		{
			if (!myPauseTypeBlocker.ContainsKey(type))
			{
				// The type is stored as its own value; only the key is read.
				myPauseTypeBlocker[type] = type;
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// This method removes the Type from filter blocker list if it is located there.
		/// </summary>
		public bool RemoveTypePauseBlockerSuccessful(System.Type type)
		{
			if (myPauseTypeBlocker.ContainsKey(type))
			{
				myPauseTypeBlocker.Remove(type);
				return true;
			}
			return false;
		}

     	protected void OnLevelWasLoaded() {
            if (levelDestroySettings == LevelDestroySettings.DestroyObjectOnNextScene) {
                // Destroys the whole GameObject, not only this component.
                UnityEngine.Object.DestroyObject(gameObject);
            } else if (levelDestroySettings == LevelDestroySettings.DestroyComponentOnNextScene) {
                UnityEngine.Object.DestroyObject(this);
            }
        }

		/// <summary>
		/// This method gets all the children of the single root game object with
		/// a sole focus on the multi-tiered tree.  No filters are employed here
		/// so the pause attributes are determined later and have little
		/// effect here.
		/// </summary>
		/// <returns>The all children.</returns>
		/// <param name="game_object">Game object.</param>
		protected List<GameObject> GetAllChildren(GameObject game_object)
		{
			List<GameObject> complete_list = new List<GameObject>();
			if(game_object)
			{
				Traverse(ref complete_list, game_object);
			}
			return complete_list;
		}

		/// <summary>
		/// This is the internal method for generating complete sweeping game object
		/// list recursively.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="game_obj">Game object.</param>
		protected void Traverse (ref List<GameObject> list, GameObject game_obj)
		{
			list.Add(game_obj);
			foreach (Transform t in game_obj.transform)
				Traverse (ref list, t.gameObject);
		}

		/// <summary>
		/// Lates the update.  This generally comes after all the other updates.
		/// </summary>
		protected void LateUpdate()
		{
			// The inspector flag is compared with the internal state, so setting activatePause
			// from outside pauses or resumes on the next LateUpdate.
			if(activatePause)
			{
				if(!myPauseState)
				{
					ActivatePauseProtocol();
				}
			}
			
			if(myPauseState)
			{
				if(!activatePause)
				{
					DeactivatePauseProtocol();
				}
			}
		}
		
		/// <summary>
		/// Activates the pause protocol.  Updates the current pause attempt and unsures
		/// that any objects who register with the pause protocol are notified of both
		/// positive and negative pauses for given behaviours.
		/// </summary>
		public void ActivatePauseProtocol()
		{
			myPauseState = true;
			if(!activatePause)
			{
				activatePause = true;
			}

			//erase the pause list
			myCurrentPauseListing.Clear();

			// Finds only active objects in the loaded scenes, so objects inactive at pause time
			// are never paused or later resumed.
			GameObject[] results = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));

			foreach(GameObject game_object in results)
			{
				// Each object gets its own listing; the listings are kept so
				// DeactivatePauseProtocol can unpause exactly what was paused.
				PausingListing listing = GetFilteredPauseProtocols(game_object);
				listing.Pause();
				myCurrentPauseListing.Add(listing);
			}
		}
		
		/// <summary>
		/// Deactivates the pause protocol.  This should be called after any update calls
		/// have been complete but before rendering has occurred. 
		/// </summary>
		public void DeactivatePauseProtocol()
		{
			myPauseState = false;
			if(activatePause)
			{
				activatePause = false;
			}

			// Uses the listings saved at activation; objects created while paused are not touched.
			foreach(PausingListing listing in myCurrentPauseListing)
			{
				listing.Unpause();
			}
		}

		struct FlagTest
		{
			public int mask_value;
			public bool Has(int flags)
			{
				// Tests "greater than zero" rather than "not zero", so a flag that uses the sign
				// bit never counts as present.
				return (mask_value & flags) > 0;
			}
		}


    }
}
