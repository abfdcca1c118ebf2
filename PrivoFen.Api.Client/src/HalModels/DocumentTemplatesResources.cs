/*
 * Models document templates as a tree: a category list holds categories, each category lists its
 * templates, and each template carries a permission list whose entries scope hide and generate
 * switches by role, office or organization. IsGlobal appears at several levels beside a nullable
 * OrganizationId.
 */
using Hali.Pcl;
using System;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class DocumentTemplateCategoryListResource : HalResource
    {
        public long Id { get; set; }
        public IList<DocumentTemplateCategoryResource> DocumentTemplateCategories { get; set; }
    }

    public class DocumentTemplateCategoryResource : HalResource
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsGlobal { get; set; }
        public long? OrganizationId { get; set; }
        public string Version { get; set; }
        public IList<DocumentTemplateResource> Templates { get; set; }
    }

    /// <summary>
    /// TemplateCategoryId refers to a category by a string id; HasHtmlForm is held as a string, not
    /// a bool.
    /// </summary>
    public class DocumentTemplateResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public bool IsGlobal { get; set; }
        public string DocumentDataContextType { get; set; }
        public string FileName { get; set; }
        public string HasHtmlForm { get; set; }
        public string DisplayName { get; set; }
        public string TemplateCategoryId { get; set; }
        public string Version { get; set; }
        public string ThumbnailUrl { get; set; }
        public bool UserGeneratable { get; set; }

        public DocumentTemplatePermissionListResource Permissions { get; set; }
    }

    public class DocumentTemplatePermissionListResource : HalResource
    {
        public IList<DocumentTemplatePermissionResource> DocumentTemplatePermissions { get; set; }
    }

    /// <summary>
    /// RoleId, OfficeId and OrganizationId are nullable, so a null leaves that scope unset;
    /// ApplyToAllRoles is a separate flag next to RoleId.
    /// </summary>
    public class DocumentTemplatePermissionResource : HalResource
    {
        public string Id { get; set; }
        public string TemplateId { get; set; }
        public bool HideDocument { get; set; }
        public bool DisableGenerate { get; set; }
        public bool IsGlobal { get; set; }
        public bool ApplyToAllRoles { get; set; }
        public int? RoleId { get; set; }
        public long? OfficeId { get; set; }
        public long? OrganizationId { get; set; }
    }
}
