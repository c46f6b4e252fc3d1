using System;
using System.Data;
using System.Linq;
using System.Reflection;
using CommonLib.Database;
using CommonLib.Extensions;

namespace CommonLib.Databases {
    /// <summary>
    /// Maps reader columns onto public fields or properties by name, case-insensitively, after the
    /// column prefix is stripped.
    /// </summary>
    public class DataReaderEx {
        /// <summary>
        ///     필드 값이 null 또는 DBNull 인지 확인를 확인합니다.
        ///     Inner Begin->End Reader Close 문제 해결위해 사용
        /// </summary>
        /// <param name="dr">데이터 리더</param>
        /// <param name="columnName">필드 명</param>
        /// <returns></returns>
        private static bool IsDBNull(IDataRecord dr, string columnName) {
            return dr.IsDBNull(dr.GetOrdinal(columnName));
        }

        /// <summary>
        ///     데이터리더(DataReader)의 필드에 해당하는 값들을 클래스 필드에 적용합니다.
        /// </summary>
        /// <typeparam name="T">매핑할 클래스 타입</typeparam>
        /// <param name="class">해당 클래스</param>
        /// <param name="dr">데이터 리더</param>
        private static void SetFields<T>(ClassType classType, ref T @class, IDataRecord dr) {
            // 필드 정보 가져오기
            var fields = @class.GetType().GetFields().ToDictionary(x => x.Name.ToLower(), x => x);

            // 클래스가 구조체일 때 Object 타입 변환(박싱)
            ValueType structValueType = null;

            // A struct is boxed once so every SetValue writes into the same object; setting a
            // field on an unboxed copy would be lost.
            if (classType == ClassType.STRUCT) {
                structValueType = Convert.ChangeType(@class, typeof(T)) as ValueType;
            }

            for (int n = 0; n < dr.FieldCount; n++) {
                var columnName = dr.GetName(n);
                var fieldName = FieldNameConverter.GetFieldName(columnName);

                // Columns without a separator yield no field name and are skipped.
                if (fieldName != null) {
                    // 해당 필드 정보 찾기
                    FieldInfo? fieldInfo;
                    // Keys are lowercased, so "CATEGORY_CD" matches a field named Category_Cd; two
                    // members differing only by case make ToDictionary throw.
                    fields.TryGetValue(fieldName.ToLower(), out fieldInfo);

                    // A DBNull column leaves the member at its current value rather than resetting
                    // it.
                    if (fieldInfo != null && !IsDBNull(dr, columnName)) {
                        // The column value must convert to the member type through
                        // Convert.ChangeType, or this throws.
                        var value = Convert.ChangeType(dr[columnName], fieldInfo.FieldType);
                        
                        if (classType == ClassType.STRUCT) {
                            fieldInfo.SetValue(structValueType, value);
                        } else {
                            fieldInfo.SetValue(@class, value);
                        }
                    }
                }
            }

            // 클래스가 구조체일 때 Object 타입 => 값타입(struct)로 변환(언박싱)
            if (classType == ClassType.STRUCT) {
                // Unboxes the filled copy back into the caller's ref argument; without this the
                // struct keeps its old values.
                @class = (T)Convert.ChangeType(structValueType, typeof(T));
            }
        }

        /// <summary>
        ///     데이터리더(DataReader)의 필드에 해당하는 값들을 클래스 필드에 적용합니다.
        /// </summary>
        /// <typeparam name="T">매핑할 클래스 타입</typeparam>
        /// <param name="class">해당 클래스</param>
        /// <param name="dr">데이터 리더</param>
        public static void SetFields<T>(T @class, IDataRecord dr) {
            SetFields<T>(ClassType.CLASS, ref @class, dr);
        }

        /// <summary>
        ///     데이터리더(DataReader)의 필드에 해당하는 값들을 구조체 필드에 적용합니다.
        /// </summary>
        /// <typeparam name="T">매핑할 구조체 타입</typeparam>
        /// <param name="struct">해당 구조체</param>
        /// <param name="dr">데이터 리더</param>
        public static void SetFieldsFromStruct<T>(ref T @struct, IDataRecord dr) {
            // Takes ref because a struct passed by value would be filled as a copy.
            SetFields<T>(ClassType.STRUCT, ref @struct, dr);
        }

        /// <summary>
        ///     데이터리더(DataReader)의 필드에 해당하는 값들을 클래스 속성(Properties)에 적용합니다.
        /// </summary>
        /// <typeparam name="T">매핑할 클래스 타입</typeparam>
        /// <param name="class">해당 클래스</param>
        /// <param name="dr">데이터 리더</param>
        public static void SetProperties<T>(T @class, IDataRecord dr) {
            SetProperties<T>(@class, dr, '_');
        }

        /// <summary>
        ///     데이터리더(DataReader)의 필드에 해당하는 값들을 클래스 속성(Properties)에 적용합니다.
        /// </summary>
        /// <typeparam name="T">매핑할 클래스 타입</typeparam>
        /// <param name="class">해당 클래스</param>
        /// <param name="dr">데이터 리더</param>
        /// <param name="fieldNameSeparator">필드명 분리자</param>
        public static void SetProperties<T>(T @class, IDataRecord dr, char fieldNameSeparator) {
            // 필드 정보 가져오기
            var properties = @class.GetType().GetProperties().ToDictionary(x => x.Name.ToLower(), x => x);

            for (int n = 0; n < dr.FieldCount; n++) {
                var columnName = dr.GetName(n);
                string fieldName;

                // A '\0' separator matches the whole column name instead of the part after the
                // prefix.
                if (fieldNameSeparator == '\0') {
                    fieldName = columnName;
                } else {
                    fieldName = FieldNameConverter.GetFieldName(columnName, fieldNameSeparator);
                }

                if (fieldName != null) {
                    // 해당 속성 정보 찾기
                    PropertyInfo? propertyInfo;
                    properties.TryGetValue(fieldName.ToLower(), out propertyInfo);
                    
                    if (propertyInfo != null && !IsDBNull(dr, columnName)) {
                        var value = Convert.ChangeType(dr[columnName], propertyInfo.PropertyType);

                        propertyInfo.SetValue(@class, value);
                    }
                }
            }
        }
    }
}
