/*
 * Holds an actor's face and hair appearance data: blendshape weights by name, hairstyle, facial
 * hair and facial detail ids, hair colour channels and the skinned mesh renderer. ActorLoader
 * fills these fields from saved text and then passes the weights to LoadBlendshapes, which writes
 * the number of blendshapes on the renderer's shared mesh to the Unity log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Choose and control blendshapes according to face feature definition
    /// </summary>
    public class BlendshapeLoader : MonoBehaviour
    {
        /// <summary>
        /// Created at construction so ActorLoader's bs entries can be stored by key without a null
        /// check.
        /// </summary>
        public Dictionary<string, float> Blendshapes = new Dictionary<string, float>();

        /// <summary>
        /// ActorLoader saves the ids with two digits and the colour channels with three.
        /// </summary>
        public int HairstyleID, FacialHairID, FacialDetailID, HairColorR, HairColorG, HairColorB,HairColorA;

        /// <summary>
        /// Must be assigned, since LoadBlendshapes reads its sharedMesh.
        /// </summary>
        public SkinnedMeshRenderer MeshRenderer;

        /// <summary>
        /// Each name string defaults to its field name without the Name suffix; being public, each
        /// can be changed per instance in the Inspector.
        /// </summary>
        public string JawDefinitionName = "JawDefinition", ForeheadWidthName = "ForeheadWidth", HeadShape02Name = "HeadShape02", HeadShape03Name = "HeadShape03", CheekboneSizeName = "CheekboneSize",
             CheekbonesThinName = "CheekbonesThin", CheeksDepthName = "CheeksDepth", EyelidsDepthName = "EyelidsDepth", EyelidsSizeName = "EyelidsSize", EyelidsTopName = "EyelidsTop",
             EyelidsTopHeightName = "EyelidsTopHeight", EyelidsInnerShapeName = "EyelidsInnerShape", EyelidsOuterShapeName = "EyelidsOuterShape", EyesAngleName = "EyesAngle",
             EyeInsideDepthName = "EyeInsideDepth", ChinDepthName = "ChinDepth", ChinDimpleName = "ChinDimple", ChinFillName = "ChinFill", ChinWidthName = "ChinWidth",
             ChinNarrowName = "ChinNarrow", CleftChinName = "CleftChin", LipPeakName = "LipPeak", LipShape1Name = "LipShape1", LipShape2Name = "LipShape2", LipShape3Name = "LipShape3",
             LowerLipSizeName = "LowerLipSize", LowerLipWidthName = "LowerLipWidth", LowerLipDepthName = "LowerLipDepth", UpperLipSizeName = "UpperLipSize", UpperLipWidthName = "UpperLipWidth",
             UpperLipDepthName = "UpperLipDepth", MouthHeightName = "MouthHeight", MouthSizeName = "MouthSize", MouthWidthName = "MouthWidth", NoseAngleName = "NoseAngle",
             NoseBridgeDepthName = "NoseBridgeDepth", NoseBridgeHeightName = "NoseBridgeHeight", NoseBridgeScewName = "NoseBridgeScew", NoseBridgeSlopeName = "NoseBridgeSlope",
             NoseBridgeWidthName = "NoseBridgeWidth", NoseBumpName = "NoseBump", NoseDepthName = "NoseDepth", NoseHeightName = "NoseHeight", NosePinchName = "NosePinch",
             NoseRidgeName = "NoseRidge", NoseRidgeWidthName = "NoseRidgeWidth", NoseSidePositionName = "NoseSidePosition", NoseSizeName = "NoseSize";



        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


        /// <summary>
        /// Receives the weights dictionary and logs the blendshape count of MeshRenderer's shared
        /// mesh.
        /// </summary>
        public void LoadBlendshapes(Dictionary<string, float> blendshapes)
        {
            Debug.Log(string.Format("csbss - {0}",
                MeshRenderer.sharedMesh.blendShapeCount));
        }
    }
}
