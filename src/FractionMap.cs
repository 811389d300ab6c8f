using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ScriptableObject what kepps information about interactions between characters from different factions
/// The goal is predictable changing NPCs bihaviour when they see characters from differen factions near them
/// </summary>
    public class FractionMap : ScriptableObject
    {
        private static FractionMap instance;

        #region Fields

        /// <summary>
        /// Indexed [(int)b, (int)a], so both GetRelation and SetRelation store a relation under the
        /// second faction as the row.
        /// </summary>
        public CharacterRelation[,] fractionRelations;

        public List<CharacterRelation> serializedFractionRelations = new List<CharacterRelation>();

        #endregion

        /// <summary>
        /// Get singlton instance of the class
        /// </summary>
        public static FractionMap Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<FractionMap>("FractionMap");
                }

                if (instance == null)
                {
                    instance = CreateInstance<FractionMap>();
                }

                // The matrix is created and loaded only when missing or sized for a different
                // faction count, so relations set with SetRelation persist between accesses.
                var fractionsCount = Enum.GetNames(typeof(CharacterFraction)).Length;

                if (instance.fractionRelations == null || instance.fractionRelations.GetLength(0) != fractionsCount)
                {
                    instance.fractionRelations = new CharacterRelation[fractionsCount, fractionsCount];

                    instance.Load();
                }

                return instance;
            }
        }

        /// <summary>
        /// Get relations between fractions
        /// </summary>
        public CharacterRelation GetRelation(CharacterFraction a, CharacterFraction b)
        {
            return fractionRelations[(int)b, (int)a];
        }

        /// <summary>
        /// Set relations between charcter fractions
        /// </summary>
        /// <param name="a">Fraction witch had friendlç attitude</param>
        /// <param name="b">Fraction who attacks</param>
        /// <param name="relation">Relations object</param>
        public void SetRelation(CharacterFraction a, CharacterFraction b, CharacterRelation relation)
        {
            fractionRelations[(int)b, (int)a] = relation;
        }

        /// <summary>
        /// Unity can't serialize multidimensional arrays. This function makes hisory of FractionMap and prapares it for savingFractyionMap
        /// </summary>
        public void Save()
        {
            // Flattens row by row; Load reads the same order back.
            instance.serializedFractionRelations.Clear();
            for (int i = 0; i < instance.fractionRelations.GetLength(0); i++)
            {
                for (int j = 0; j < instance.fractionRelations.GetLength(1); j++)
                {
                    instance.serializedFractionRelations.Add(instance.fractionRelations[i, j]);
                }
            }
        }

        /// <summary>
        /// After map loading we need unpack serialized list in to multi dimentional array
        /// </summary>
        public void Load()
        {
            // A list whose size does not fit the current faction count is replaced by an empty one
            // and the matrix stays default, e.g. 4 factions need exactly 16 entries.
            if (instance.serializedFractionRelations == null
                || instance.serializedFractionRelations.Count == 0 ||
                instance.serializedFractionRelations.Count != instance.fractionRelations.Length)
            {
                instance.serializedFractionRelations = new List<CharacterRelation>(instance.fractionRelations.Length);
            }
            else
            {
                var relationIndex = 0;
                for (int i = 0; i < instance.fractionRelations.GetLength(0); i++)
                {
                    for (int j = 0; j < instance.fractionRelations.GetLength(1); j++)
                    {
                        instance.fractionRelations[i, j] = instance.serializedFractionRelations[relationIndex];
                        relationIndex++;
                    }
                }
            }
        }
    }
